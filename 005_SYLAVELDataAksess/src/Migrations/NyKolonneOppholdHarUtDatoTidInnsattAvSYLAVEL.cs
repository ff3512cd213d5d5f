/*
 * An Entity Framework Core migration that adds a nullable boolean column to the Opphold table on
 * Up and removes it on Down.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace SYLAVEL.DataAksess.Migrations
{
    /// <inheritdoc />
    public partial class NyKolonneOppholdHarUtDatoTidInnsattAvSYLAVEL : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Being nullable, existing rows get NULL rather than needing a default value; "bit" is
            // SQL Server's boolean type.
            migrationBuilder.AddColumn<bool>(
                name: "HarUtDatoTidInnsattAvSYLAVEL",
                table: "Opphold",
                type: "bit",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column on rollback discards any values stored in it.
            migrationBuilder.DropColumn(
                name: "HarUtDatoTidInnsattAvSYLAVEL",
                table: "Opphold");
        }
    }
}

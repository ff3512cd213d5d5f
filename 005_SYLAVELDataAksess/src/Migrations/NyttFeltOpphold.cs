/*
 * Adds a nullable int column Kontakttype to the Opphold table and removes it on rollback.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace SYLAVEL.DataAksess.Migrations
{
    /// <inheritdoc />
    public partial class NyttFeltOpphold : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so rows already in Opphold get null and need no default.
            migrationBuilder.AddColumn<int>(
                name: "Kontakttype",
                table: "Opphold",
                type: "int",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Removes any stored Kontakttype values along with the column.
            migrationBuilder.DropColumn(
                name: "Kontakttype",
                table: "Opphold");
        }
    }
}

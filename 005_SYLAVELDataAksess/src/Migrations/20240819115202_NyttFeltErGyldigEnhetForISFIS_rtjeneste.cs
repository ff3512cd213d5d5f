/*
 * An Entity Framework Core migration that adds a non-nullable bit column, ErGyldigEnhetForISF, to
 * the Særtjeneste table and drops it on rollback.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace SYLAVEL.DataAksess.Migrations
{
    /// <inheritdoc />
    public partial class NyttFeltErGyldigEnhetForISFISærtjeneste : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is not nullable, so existing rows are filled with false when it is added.
            migrationBuilder.AddColumn<bool>(
                name: "ErGyldigEnhetForISF",
                table: "Særtjeneste",
                type: "bit",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column loses any values stored in it, so rolling back and reapplying
            // resets every row to false.
            migrationBuilder.DropColumn(
                name: "ErGyldigEnhetForISF",
                table: "Særtjeneste");
        }
    }
}

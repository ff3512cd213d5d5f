/*
 * An EF Core migration whose Up adds a non-nullable decimal column to the Parametere table and
 * whose Down drops it again.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace SYLAVEL.DataAksess.Migrations
{
    /// <inheritdoc />
    public partial class dboParametereTverrfagligeHelsetilbud_Poengtillegg : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing rows receive 0 since the column cannot be null; decimal(19,3) holds 16
            // digits before the point and 3 after.
            migrationBuilder.AddColumn<decimal>(
                name: "TverrfagligeHelsetilbud_Poengtillegg",
                table: "Parametere",
                type: "decimal(19,3)",
                precision: 19,
                scale: 3,
                nullable: false,
                defaultValue: 0m);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every value stored in it.
            migrationBuilder.DropColumn(
                name: "TverrfagligeHelsetilbud_Poengtillegg",
                table: "Parametere");
        }
    }
}

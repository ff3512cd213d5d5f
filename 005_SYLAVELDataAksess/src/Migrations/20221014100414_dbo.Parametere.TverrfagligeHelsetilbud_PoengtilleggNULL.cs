/*
 * Lets Parametere.TverrfagligeHelsetilbud_Poengtillegg hold NULL while keeping its decimal(19,3)
 * type, and Down makes the column required again. EF Core runs Up when this migration is applied
 * and Down when it is reverted.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace SYLAVEL.DataAksess.Migrations
{
    /// <inheritdoc />
    public partial class dboParametereTverrfagligeHelsetilbud_PoengtilleggNULL : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Only nullability changes here. Type, precision and scale repeat the old values, so
            // stored amounts keep all three decimal places.
            migrationBuilder.AlterColumn<decimal>(
                name: "TverrfagligeHelsetilbud_Poengtillegg",
                table: "Parametere",
                type: "decimal(19,3)",
                precision: 19,
                scale: 3,
                nullable: true,
                oldClrType: typeof(decimal),
                oldType: "decimal(19,3)",
                oldPrecision: 19,
                oldScale: 3);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Going back to NOT NULL needs a value for rows that may hold NULL after Up, and
            // defaultValue 0m gives the column that default.
            migrationBuilder.AlterColumn<decimal>(
                name: "TverrfagligeHelsetilbud_Poengtillegg",
                table: "Parametere",
                type: "decimal(19,3)",
                precision: 19,
                scale: 3,
                nullable: false,
                defaultValue: 0m,
                oldClrType: typeof(decimal),
                oldType: "decimal(19,3)",
                oldPrecision: 19,
                oldScale: 3,
                oldNullable: true);
        }
    }
}

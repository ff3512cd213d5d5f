/*
 * Widens two string columns from nvarchar(50) to nvarchar(100), the Pasient table's Nr and the
 * HReseptOppgjørsdata table's Pasientløpenummer, as an Entity Framework Core migration. Up applies
 * the widening and Down restores the 50-character limit, with the old* arguments describing each
 * column's prior state.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace SYLAVEL.DataAksess.Migrations
{
    public partial class UtvidetFeltPasientNr : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullability is unchanged here, since both nullable and oldNullable are true.
            migrationBuilder.AlterColumn<string>(
                name: "Nr",
                table: "Pasient",
                type: "nvarchar(100)",
                maxLength: 100,
                nullable: true,
                oldClrType: typeof(string),
                oldType: "nvarchar(50)",
                oldMaxLength: 50,
                oldNullable: true);

            // This column stays required, so nullable is false and no oldNullable is given.
            migrationBuilder.AlterColumn<string>(
                name: "Pasientløpenummer",
                table: "HReseptOppgjørsdata",
                type: "nvarchar(100)",
                maxLength: 100,
                nullable: false,
                oldClrType: typeof(string),
                oldType: "nvarchar(50)",
                oldMaxLength: 50);
        }

        /// <summary>
        /// Any value longer than 50 characters stored after Up cannot fit the narrowed nvarchar(50)
        /// type.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AlterColumn<string>(
                name: "Nr",
                table: "Pasient",
                type: "nvarchar(50)",
                maxLength: 50,
                nullable: true,
                oldClrType: typeof(string),
                oldType: "nvarchar(100)",
                oldMaxLength: 100,
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "Pasientløpenummer",
                table: "HReseptOppgjørsdata",
                type: "nvarchar(50)",
                maxLength: 50,
                nullable: false,
                oldClrType: typeof(string),
                oldType: "nvarchar(100)",
                oldMaxLength: 100);
        }
    }
}

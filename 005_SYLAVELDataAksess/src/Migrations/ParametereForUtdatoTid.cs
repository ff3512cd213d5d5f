/*
 * An Entity Framework Core migration that adds two nullable columns to Parametere and one required
 * flag column to EpisodeResultat, and whose Down drops the same three columns to reverse Up.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace SYLAVEL.DataAksess.Migrations
{
    /// <inheritdoc />
    public partial class ParametereForUtdatoTid : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Being nullable, existing Parametere rows get NULL here rather than false.
            migrationBuilder.AddColumn<bool>(
                name: "InnsettUtDatoTid",
                table: "Parametere",
                type: "bit",
                nullable: true);
            
            // The type datetime2(3) keeps milliseconds, matching the precision of 3.
            migrationBuilder.AddColumn<DateTime>(
                name: "NyUtDatoTid",
                table: "Parametere",
                type: "datetime2(3)",
                precision: 3,
                nullable: true);

            // Because the column is not nullable, the default of false fills existing
            // EpisodeResultat rows so the add can succeed on a table that already has data.
            migrationBuilder.AddColumn<bool>(
                name: "HarUtDatoTidInnsattAvSYLAVEL",
                table: "EpisodeResultat",
                type: "bit",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping these columns on rollback discards any values stored in them.
            migrationBuilder.DropColumn(
                name: "InnsettUtDatoTid",
                table: "Parametere");
            
            migrationBuilder.DropColumn(
                name: "NyUtDatoTid",
                table: "Parametere");

            migrationBuilder.DropColumn(
                name: "HarUtDatoTidInnsattAvSYLAVEL",
                table: "EpisodeResultat");
        }
    }
}

/*
 * An Entity Framework Core migration that adds a required boolean column ErSamarbeidsaktivitet to
 * EpisodeResultat, and removes it again on rollback.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace SYLAVEL.DataAksess.Migrations
{
    public partial class LagtTilNyttFeltErSamarbeidsaktivitetIEpisodeResultat : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so existing rows get the default false.
            migrationBuilder.AddColumn<bool>(
                name: "ErSamarbeidsaktivitet",
                table: "EpisodeResultat",
                type: "bit",
                nullable: false,
                defaultValue: false);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards any stored values of this column.
            migrationBuilder.DropColumn(
                name: "ErSamarbeidsaktivitet",
                table: "EpisodeResultat");
        }
    }
}

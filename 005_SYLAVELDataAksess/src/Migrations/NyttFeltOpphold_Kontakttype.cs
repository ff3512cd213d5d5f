using Microsoft.EntityFrameworkCore.Migrations;

#pragma warning disable 1591

namespace SYLAVEL.DataAksess.Migrations
{
    public partial class NyttFeltOpphold_Kontakttype : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }
    }
}

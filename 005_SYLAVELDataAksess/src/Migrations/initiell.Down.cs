using System.Diagnostics.CodeAnalysis;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace SYLAVEL.DataAksess.Migrations
{
    public partial class initiell : Migration
    {
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_DRGBeregningResultat_DRG_DRG_Id",
                table: "DRGBeregningResultat");

            migrationBuilder.DropForeignKey(
                name: "FK_DRGBeregningResultat_STG_STG_Id",
                table: "DRGBeregningResultat");

            migrationBuilder.DropForeignKey(
                name: "FK_Særtjeneste_STG_STG_Id",
                table: "Særtjeneste");

            migrationBuilder.DropForeignKey(
                name: "FK_DRGBeregningResultat_TFG_TFG_Id",
                table: "DRGBeregningResultat");

            migrationBuilder.DropForeignKey(
                name: "FK_Tjenesteforløp_TFG_TFG_Id",
                table: "Tjenesteforløp");

            migrationBuilder.DropForeignKey(
                name: "FK_Opphold_Episode_FørsteTellendeEpisode_Id",
                table: "Opphold");

            migrationBuilder.DropForeignKey(
                name: "FK_Opphold_Episode_Hovedepisode_Id",
                table: "Opphold");

            migrationBuilder.DropForeignKey(
                name: "FK_Opphold_Episode_SisteTellendeEpisode_Id",
                table: "Opphold");

            migrationBuilder.DropForeignKey(
                name: "FK_Opphold_Pasient_Pasient_Id",
                table: "Opphold");

            migrationBuilder.DropForeignKey(
                name: "FK_Særtjeneste_Pasient_Pasient_Id",
                table: "Særtjeneste");

            migrationBuilder.DropForeignKey(
                name: "FK_Tjenesteforløp_Pasient_Pasient_Id",
                table: "Tjenesteforløp");

            migrationBuilder.DropForeignKey(
                name: "FK_Opphold_Rapporteringsenhet_Rapporteringsenhet_Id",
                table: "Opphold");

            migrationBuilder.DropForeignKey(
                name: "FK_Særtjeneste_Rapporteringsenhet_Rapporteringsenhet_Id",
                table: "Særtjeneste");

            migrationBuilder.DropForeignKey(
                name: "FK_Tjenesteforløp_Opphold_IdUtløsendeOpphold",
                table: "Tjenesteforløp");

            migrationBuilder.DropForeignKey(
                name: "FK_Særtjeneste_DRGBeregningResultat_DRGBeregningResultat_Id",
                table: "Særtjeneste");

            migrationBuilder.DropForeignKey(
                name: "FK_Tjenesteforløp_DRGBeregningResultat_DRGBeregningResultat_Id",
                table: "Tjenesteforløp");

            migrationBuilder.DropForeignKey(
                name: "FK_Særtjeneste_Tjenesteforløp_Tjenesteforløp_Id",
                table: "Særtjeneste");

            migrationBuilder.DropTable(
                name: "Enhet");

            migrationBuilder.DropTable(
                name: "EnhetOgDRGKombinasjoner");

            migrationBuilder.DropTable(
                name: "EpisodeOppholdKobling");

            migrationBuilder.DropTable(
                name: "EpisodeResultat");

            migrationBuilder.DropTable(
                name: "EpisodeseleksjonVilkår");

            migrationBuilder.DropTable(
                name: "EpisodeSærtjenesteKobling");

            migrationBuilder.DropTable(
                name: "Helseperson");

            migrationBuilder.DropTable(
                name: "HelsepersonellOgDRGKombinasjoner");

            migrationBuilder.DropTable(
                name: "Kode");

            migrationBuilder.DropTable(
                name: "KodeUnntak");

            migrationBuilder.DropTable(
                name: "Kommune");

            migrationBuilder.DropTable(
                name: "Logg");

            migrationBuilder.DropTable(
                name: "OppholdSærtjenesteTjenesteforløpKobling");

            migrationBuilder.DropTable(
                name: "Parametere");

            migrationBuilder.DropTable(
                name: "Takst");

            migrationBuilder.DropTable(
                name: "Tidspunkt");

            migrationBuilder.DropTable(
                name: "UnikLegekontaktDRGKode");

            migrationBuilder.DropTable(
                name: "HReseptOppgjørsdata");

            migrationBuilder.DropTable(
                name: "Prosedyre");

            migrationBuilder.DropTable(
                name: "Tilstand");

            migrationBuilder.DropTable(
                name: "DRG");

            migrationBuilder.DropTable(
                name: "STG");

            migrationBuilder.DropTable(
                name: "TFG");

            migrationBuilder.DropTable(
                name: "Episode");

            migrationBuilder.DropTable(
                name: "Avdelingsopphold");

            migrationBuilder.DropTable(
                name: "Kontakt");

            migrationBuilder.DropTable(
                name: "Pasient");

            migrationBuilder.DropTable(
                name: "Rapporteringsenhet");

            migrationBuilder.DropTable(
                name: "Opphold");

            migrationBuilder.DropTable(
                name: "OppholdPoeng");

            migrationBuilder.DropTable(
                name: "DRGBeregningResultat");

            migrationBuilder.DropTable(
                name: "Tjenesteforløp");

            migrationBuilder.DropTable(
                name: "Særtjeneste");

            migrationBuilder.DropTable(
                name: "TjenesteforløpPoeng");
        }
    }
}

/*
 * Saves municipalities to the Kommune table. Lagre builds a DataTable with an Id, number, name and
 * validity dates, and adds one row per municipality through LeggTilKommune with Ids from 1 in list
 * order. LagreTabell then bulk-copies the table with those Ids kept, and the elapsed time is
 * logged.
 */
using System.Data;
using System.Diagnostics.CodeAnalysis;
using SYLAVEL.Logg;
using SYLAVEL.Modell.Konfigurasjon;

namespace SYLAVEL.DataAksess.Ado
{
    [ExcludeFromCodeCoverage]
    internal class KommuneAdo : AdoBase
    {
        private readonly ISylavelLogger _logger;

        internal KommuneAdo(ISylavelLogger logger)
        {
            _logger = logger;
        }
        internal void Lagre(IList<Kommune> kommuneListe)
        {
            var stopWatch = System.Diagnostics.Stopwatch.StartNew();
            _logger.Info("Lagrer tabell Kommune");

            long kommuneId = 1;

            using var kommuneTabell = LagKommuneTabell();

            // The fold's seed is 1, so for example a list of 356 municipalities gets Ids 1 to 356.
            kommuneListe.Aggregate(kommuneId, (current, kommune) => LeggTilKommune(kommuneTabell, current, kommune));

            LagreTabell(kommuneTabell);

            stopWatch.Stop();
            _logger.Info("Lagringstid for Kommune: " + stopWatch.Elapsed);
        }
       
        private DataTable LagKommuneTabell()
        {
            var tabell = new DataTable("Kommune");
            var idKolonne = new DataColumn("Id") { DataType = System.Type.GetType("System.Int64") };
            tabell.Columns.Add(idKolonne);

            var nummerKolonne = new DataColumn { ColumnName = "Nummer", DataType = System.Type.GetType("System.String") };
            tabell.Columns.Add(nummerKolonne);

            var navnKolonne = new DataColumn { ColumnName = "Navn", DataType = System.Type.GetType("System.String") };
            tabell.Columns.Add(navnKolonne);

            // Both validity dates are DateTime columns, so the values must fit System.DateTime.
            var gyldigFraDatoKolonne = new DataColumn { ColumnName = "GyldigFraDato", DataType = System.Type.GetType("System.DateTime") };
            tabell.Columns.Add(gyldigFraDatoKolonne);

            var gyldigTilDatoKolonne = new DataColumn { ColumnName = "GyldigTilDato", DataType = System.Type.GetType("System.DateTime") };
            tabell.Columns.Add(gyldigTilDatoKolonne);

            return tabell;
        }

        private long LeggTilKommune(DataTable tabell, long kommuneId, Kommune kommune)
        {
            var kommuneRad = tabell.NewRow();
            // The post-increment stores the current id in this row, and the incremented value
            // returned becomes the next row's id.
            kommuneRad["Id"] = kommuneId++;

            kommuneRad["Nummer"] = kommune.Nummer;
            kommuneRad["Navn"] = kommune.Navn;
            kommuneRad["GyldigFraDato"] = kommune.GyldigFraDato;
            kommuneRad["GyldigTilDato"] = kommune.GyldigTilDato;

            tabell.Rows.Add(kommuneRad);

            return kommuneId;
        }
    }
}

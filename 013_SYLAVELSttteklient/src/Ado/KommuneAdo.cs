/*
 * Bulk-inserts municipalities into the Kommune table. Lagre builds a DataTable with number, name
 * and a validity period per municipality, adds one row per list item via LeggTilKommune, writes it
 * with the inherited LagreTabell and logs the elapsed time.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model.Konfigurasjon;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;

namespace SYLAVEL.Støtteklient.Ado
{
    internal class KommuneAdo : AdoBase
    {
        private readonly ILogger _logger;

        internal KommuneAdo(ILogger logger)
        {
            _logger = logger;
        }

        internal void Lagre(IList<Kommune> kommuneListe)
        {
            var stopWatch = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell Kommune");

            // Ids start at 1 and follow list order. For example, the third municipality gets Id 3.
            long primærnøkkelNr = 1;
            using (var kommuneTabell = LagKommuneTabell())
            {
                kommuneListe.Aggregate(primærnøkkelNr, (current, kommune) => LeggTilKommune(kommuneTabell, current, kommune));
                LagreTabell(kommuneTabell);
            }

            stopWatch.Stop();
            _logger.Info("Lagringstid for Kommune: " + stopWatch.Elapsed);
        }
        
        /// <summary>
        /// The column names must equal those of the Kommune table, because LagreTabell maps them by
        /// name. Both dates use DateTime columns.
        /// </summary>
        private DataTable LagKommuneTabell()
        {
            var kommuneTabell = new DataTable("Kommune");

            var id = new DataColumn("Id") { DataType = System.Type.GetType("System.Int64") };
            kommuneTabell.Columns.Add(id);

            var nummer = new DataColumn("Nummer") { DataType = System.Type.GetType("System.String") };
            kommuneTabell.Columns.Add(nummer);

            var navn = new DataColumn("Navn") { DataType = System.Type.GetType("System.String") };
            kommuneTabell.Columns.Add(navn);

            var gyldigFraDato = new DataColumn("GyldigFraDato") { DataType = System.Type.GetType("System.DateTime") };
            kommuneTabell.Columns.Add(gyldigFraDato);

            var gyldigTilDato = new DataColumn("GyldigTilDato") { DataType = System.Type.GetType("System.DateTime") };
            kommuneTabell.Columns.Add(gyldigTilDato);

            return kommuneTabell;
        }

        /// <summary>
        /// Writes kommuneId into the row and returns kommuneId + 1 for the Aggregate in Lagre.
        /// </summary>
        private long LeggTilKommune(DataTable tabell, long kommuneId, Kommune kommune)
        {
            var row = tabell.NewRow();

            row["Id"] = kommuneId++;
            row["Nummer"] = kommune.Nummer;
            row["Navn"] = kommune.Navn;
            row["GyldigFraDato"] = kommune.GyldigFraDato;
            row["GyldigTilDato"] = kommune.GyldigTilDato;

            tabell.Rows.Add(row);

            return kommuneId;
        }
    }
}

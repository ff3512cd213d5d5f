/*
 * Bulk-inserts unit-and-DRG combinations into the EnhetOgDRGKombinasjoner table. Lagre fills a
 * three-column DataTable with one row per list item and hands it to the inherited LagreTabell,
 * timing and logging the save. Ids run 1..n in list order.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model.Konfigurasjon;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;

namespace SYLAVEL.Støtteklient.Ado
{
    internal class EnhetOgDRGKombinasjonerAdo : AdoBase
    {
        private readonly ILogger _logger;

        internal EnhetOgDRGKombinasjonerAdo(ILogger logger)
        {
            _logger = logger;
        }

        internal void Lagre(IList<EnhetOgDRGKombinasjoner> enhetOgDRGListe)
        {
            var stopWatch = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell EnhetOgDRGKombinasjoner");
            
            // Aggregate starts at 1. Each LeggTilEnhetOgDRG call uses the current id and returns
            // the next one, so two items get ids 1 and 2. An empty list still triggers a bulk copy
            // of zero rows.
            long primærnøkkelNr = 1;
            using (var enhetOgDRGTabell = LagEnhetOgDRGTabell())
            {
                enhetOgDRGListe.Aggregate(primærnøkkelNr, (current, enhetOgDrg) => LeggTilEnhetOgDRG(enhetOgDRGTabell, current, enhetOgDrg));
                LagreTabell(enhetOgDRGTabell);
            }
           
            stopWatch.Stop();
            _logger.Info("Lagringstid for EnhetOgDRGKombinasjoner: " + stopWatch.Elapsed);
        }


        /// <summary>
        /// The column names and the TableName must match the destination, because LagreTabell maps
        /// by name.
        /// </summary>
        private DataTable LagEnhetOgDRGTabell()
        {
            var enhetOgDRGTabell = new DataTable("EnhetOgDRGKombinasjoner");

            var id = new DataColumn("Id") { DataType = System.Type.GetType("System.Int64") };
            enhetOgDRGTabell.Columns.Add(id);

            var drgTjenestetype = new DataColumn("DRGTjenestetype") { DataType = System.Type.GetType("System.String"), AllowDBNull = true };
            enhetOgDRGTabell.Columns.Add(drgTjenestetype);

            var organisasjonsnummer = new DataColumn("Organisasjonsnummer") { DataType = System.Type.GetType("System.String"), AllowDBNull = true };
            enhetOgDRGTabell.Columns.Add(organisasjonsnummer);

            return enhetOgDRGTabell;
        }


        private long LeggTilEnhetOgDRG(DataTable tabell, long enhetOgDRGId, EnhetOgDRGKombinasjoner enhetOgDRG)
        {
            var row = tabell.NewRow();

            row["Id"] = enhetOgDRGId++;
            // Both string fields fall back to DBNull when null, which the nullable columns accept.
            row["DRGTjenestetype"] = enhetOgDRG.DRGTjenestetype ?? (object)System.DBNull.Value;
            row["Organisasjonsnummer"] = enhetOgDRG.Organisasjonsnummer ?? (object)System.DBNull.Value;

            tabell.Rows.Add(row);

            return enhetOgDRGId;
        }
    }
}

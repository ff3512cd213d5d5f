/*
 * Bulk-inserts combinations of health personnel category and DRG code into
 * HelsepersonellOgDRGKombinasjoner. Lagre builds a three-column DataTable and fills one row per
 * list item through LeggTilHelsepersonellOgDRG. It then writes the table with the inherited
 * LagreTabell and logs the elapsed time. Ids are 1..n in list order.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model.Konfigurasjon;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;

namespace SYLAVEL.Støtteklient.Ado
{
    internal class HelsepersonellOgDRGKombinasjonerAdo : AdoBase
    {
        private readonly ILogger _logger;

        internal HelsepersonellOgDRGKombinasjonerAdo(ILogger logger)
        {
            _logger = logger;
        }

        internal void Lagre(IList<HelsepersonellOgDRGKombinasjoner> helsepersonellOgDRGListe)
        {
            var stopWatch = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell HelsepersonellOgDRGKombinasjoner");

            // Aggregate starts counting at 1 and passes each returned id to the next item; with
            // three items the ids are 1, 2, 3.
            long primærnøkkelNr = 1;
            using (var helsepersonellOgDRGTabell = LagHelsepersonellOgDRGTabell())
            {
                helsepersonellOgDRGListe.Aggregate(primærnøkkelNr, (current, helsepersonellOgDrg) => LeggTilHelsepersonellOgDRG(helsepersonellOgDRGTabell, current, helsepersonellOgDrg));
                LagreTabell(helsepersonellOgDRGTabell);
            }

            stopWatch.Stop();
            _logger.Info("Lagringstid for HelsepersonellOgDRGKombinasjoner: " + stopWatch.Elapsed);
        }


        /// <summary>
        /// The column names must match the destination table, because LagreTabell maps columns by
        /// name.
        /// </summary>
        private DataTable LagHelsepersonellOgDRGTabell()
        {
            var helsepersonellOgDRGTabell = new DataTable("HelsepersonellOgDRGKombinasjoner");

            var id = new DataColumn("Id") { DataType = System.Type.GetType("System.Int64") };
            helsepersonellOgDRGTabell.Columns.Add(id);

            var drgKode = new DataColumn("DRGKode") { DataType = System.Type.GetType("System.String"), AllowDBNull = true };
            helsepersonellOgDRGTabell.Columns.Add(drgKode);

            var helsepersonellKategori = new DataColumn("Helsepersonellkategori") { DataType = System.Type.GetType("System.String") };
            helsepersonellOgDRGTabell.Columns.Add(helsepersonellKategori);

            return helsepersonellOgDRGTabell;
        }

        /// <summary>
        /// Stores the current id and returns the incremented value for the next row.
        /// </summary>
        private long LeggTilHelsepersonellOgDRG(DataTable tabell, long helsepersonellOgDRGId, HelsepersonellOgDRGKombinasjoner helsepersonellOgDrg)
        {
            var row = tabell.NewRow();

            row["Id"] = helsepersonellOgDRGId++;
            // A null DRG code is stored as DBNull; the personnel category is assigned as it is.
            row["DRGKode"] = helsepersonellOgDrg.DRGKode ?? (object)System.DBNull.Value;
            row["Helsepersonellkategori"] = helsepersonellOgDrg.Helsepersonellkategori;

            tabell.Rows.Add(row);

            return helsepersonellOgDRGId;
        }
    }
}

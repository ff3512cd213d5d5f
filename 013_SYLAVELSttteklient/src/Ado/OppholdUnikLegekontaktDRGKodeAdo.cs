/*
 * Writes each stay's unique physician-contact DRG codes to a UnikLegekontaktDRGKode table. Lagre
 * numbers the rows from førsteLedigePrimærnøkkelUnikLegekontaktDRGKode, and
 * LeggtilUnikLegekontaktDRGKode returns the next free Id so the numbering continues across stays.
 * Each row holds only its key, the code string and the owning stay's Id. The filled table is
 * passed to the inherited LagreTabell, and the elapsed time is logged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Data;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using System.Data.SqlClient;

namespace SYLAVEL.Støtteklient.Ado
{
    internal class OppholdUnikLegekontaktDRGKodeAdo : AdoBase
    {
        private readonly ILogger _logger;

        public OppholdUnikLegekontaktDRGKodeAdo(ILogger logger)
        {
            _logger = logger;
        }

        internal void Lagre(IEnumerable<Opphold> oppholdsListe, long førsteLedigePrimærnøkkelUnikLegekontaktDRGKode)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell Opphold.UnikLegekontaktDRGKode");
            using (DataTable tabell = LagUnikLegekontaktDRGKodeTabell())
            {
                long id = førsteLedigePrimærnøkkelUnikLegekontaktDRGKode;
                foreach (Opphold opphold in oppholdsListe)
                {
                    // The returned Id becomes the start for the next stay. For example, a start of
                    // 7 with stays holding 2 and 1 codes gives 7, 8 and then 9.
                    id = LeggtilUnikLegekontaktDRGKode(tabell, id, opphold.Id, opphold.UnikeLegekontaktDRGKoder);
                }

                LagreTabell(tabell);
            }
            stopwatch.Stop();
            _logger.Info("Lagringstid for Opphold.UnikLegekontaktDRGKode: " + stopwatch.Elapsed.ToString());
        }

        private DataTable LagUnikLegekontaktDRGKodeTabell()
        {
            var tabell = new DataTable("UnikLegekontaktDRGKode");

            var kolonneId = new DataColumn("Id") { DataType = Type.GetType("System.Int64") };
            tabell.Columns.Add(kolonneId);

            var kolonneDRGKode = new DataColumn("DRGKode") { DataType = Type.GetType("System.String") };
            tabell.Columns.Add(kolonneDRGKode);

            var kolonneOppholdId = new DataColumn("Opphold_Id") { DataType = Type.GetType("System.Int64") };
            tabell.Columns.Add(kolonneOppholdId);

            return tabell;
        }

        /// <summary>
        /// Adds one row per code in enumeration order. Any deduplication implied by the name must
        /// already have happened in the model, because no check is done here.
        /// </summary>
        private long LeggtilUnikLegekontaktDRGKode(DataTable tabell, long id, long oppholdId, IEnumerable<UnikLegekontaktDRGKode> unikeLegekontaktDRGKoder)
        {
            foreach (UnikLegekontaktDRGKode unikLegekontaktDRGKode in unikeLegekontaktDRGKoder)
            {
                DataRow rad = tabell.NewRow();
                // Post-increment writes the current id and then moves it on, so the returned value
                // is one past the last id written.
                rad["Id"] = id++;
                rad["Opphold_Id"] = oppholdId;
                rad["DRGKode"] = unikLegekontaktDRGKode.DRGKode;

                tabell.Rows.Add(rad);
            }

            return id;
        }
    }
}

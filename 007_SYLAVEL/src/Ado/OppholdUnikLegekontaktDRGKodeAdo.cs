/*
 * Builds an in-memory table of unique DRG codes per opphold and writes it in one batch through
 * LagreTabell. Lagre walks the opphold list and picks each opphold key in one of two ways: from
 * the opphold's own Id when the input type is "Opphold", or otherwise from a running counter.
 * LeggtilUnikLegekontaktDRGKode adds one row per code and hands back the next free row key, so row
 * keys stay consecutive across all opphold.
 */
using System.Data;
using System.Collections.Generic;
using System.Diagnostics;
using SYLAVEL.Logg;
using SYLAVEL.Model;

namespace SYLAVEL.Ado
{
    internal class OppholdUnikLegekontaktDRGKodeAdo : AdoBase
    {
        private readonly ILogger _logger;

        public OppholdUnikLegekontaktDRGKodeAdo(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// The two key arguments are the first unused primary keys, and rows get keys counting up
        /// from them. Example: code key 100, opphold key 50, and three opphold with 2, 0 and 1
        /// codes. Outside "Opphold" input this gives rows 100–101 on opphold 50 and row 102 on
        /// opphold 52.
        /// </summary>
        internal void Lagre(IEnumerable<Opphold> oppholdsListe, string inndatatype, long førsteLedigePrimærnøkkelUnikLegekontaktDRGKode, long førsteLedigePrimærnøkkelOpphold)
        {
            var stopwatch = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell Opphold.UnikLegekontaktDRGKode");

            using (DataTable unikLegekontaktDRGKodeTabell = LagUnikLegekontaktDRGKodeTabell())
            {
                var unikLegekontaktDRGKodeId = førsteLedigePrimærnøkkelUnikLegekontaktDRGKode;
                var oppholdId = førsteLedigePrimærnøkkelOpphold;
                foreach (Opphold opphold in oppholdsListe)
                {
                    if (inndatatype == "Opphold")
                    {
                        // For "Opphold" input the stored Id wins, and the increment below is
                        // overwritten on the next pass.
                        oppholdId = opphold.Id;
                    }
                    unikLegekontaktDRGKodeId = LeggtilUnikLegekontaktDRGKode(unikLegekontaktDRGKodeTabell, unikLegekontaktDRGKodeId, oppholdId, opphold.UnikeLegekontaktDRGKoder);
                    oppholdId++;
                }

                // The table is disposed when the using block ends, so LagreTabell has to finish
                // with it inside the block.
                LagreTabell(unikLegekontaktDRGKodeTabell);
            }

            stopwatch.Stop();
            _logger.Info("Lagringstid for Opphold.UnikLegekontaktDRGKode: " + stopwatch.Elapsed);
        }

        private DataTable LagUnikLegekontaktDRGKodeTabell()
        {
            var unikLegekontaktDRGKodeTabell = new DataTable("UnikLegekontaktDRGKode");

            var column = new DataColumn("Id")
            {
                DataType = System.Type.GetType("System.Int64")
            };
            unikLegekontaktDRGKodeTabell.Columns.Add(column);

            column = new DataColumn("DRGKode")
            {
                DataType = System.Type.GetType("System.String")
            };
            unikLegekontaktDRGKodeTabell.Columns.Add(column);

            column = new DataColumn("Opphold_Id")
            {
                DataType = System.Type.GetType("System.Int64")
            };
            unikLegekontaktDRGKodeTabell.Columns.Add(column);

            return unikLegekontaktDRGKodeTabell;

        }
        /// <summary>
        /// Returns the key after the last one used, and Lagre feeds it into the next call. With no
        /// codes, id comes back unchanged.
        /// </summary>
        private long LeggtilUnikLegekontaktDRGKode(DataTable tabell, long id, long oppholdId, IEnumerable<UnikLegekontaktDRGKode> unikeLegekontaktDRGKoder)
        {
            foreach (UnikLegekontaktDRGKode u in unikeLegekontaktDRGKoder)
            {
                var row = tabell.NewRow();
                row["Id"] = id++;
                row["Opphold_Id"] = oppholdId;
                row["DRGKode"] = u.DRGKode;
                tabell.Rows.Add(row);
            }

            return id;
        }
    }
}

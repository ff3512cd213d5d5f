/*
 * Writes each Opphold's UnikeLegekontaktDRGKoder as rows of a UnikLegekontaktDRGKode table. Each
 * row holds a generated key, the DRGKode and the owning Opphold id. Lagre creates the table and
 * walks the Opphold list, threading a running key through LeggtilUnikLegekontaktDRGKode. It then
 * passes the table to the inherited LagreTabell and logs the elapsed time.
 */
using SYLAVEL.Modell;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;

namespace SYLAVEL.DataAksess.Ado
{
    [ExcludeFromCodeCoverage]
    internal class OppholdUnikLegekontaktDRGKodeAdo : AdoBase
    {
        private readonly Logg.ISylavelLogger _logger;

        public OppholdUnikLegekontaktDRGKodeAdo(Logg.ISylavelLogger logger)
        {
            _logger = logger;
        }

        internal void Lagre(IEnumerable<Opphold> oppholdsListe, long førsteLedigePrimærnøkkelUnikLegekontaktDRGKode)
        {
            var stopWatch = System.Diagnostics.Stopwatch.StartNew();

            _logger.Info($"Lagrer tabell {nameof(Opphold)}.{nameof(UnikLegekontaktDRGKode)}");
            using (var unikLegekontaktDRGKodeTabell = LagUnikLegekontaktDRGKodeTabell())
            {
                var unikLegekontaktDRGKodeId = førsteLedigePrimærnøkkelUnikLegekontaktDRGKode;
                foreach (var opphold in oppholdsListe)
                {
                    // Keys continue across Opphold: starting at 1, an Opphold with two codes gets
                    // 1 and 2, the next one with one code gets 3, and the loop ends holding 4.
                    unikLegekontaktDRGKodeId =
                        LeggtilUnikLegekontaktDRGKode(unikLegekontaktDRGKodeTabell, unikLegekontaktDRGKodeId, opphold.Id, opphold.UnikeLegekontaktDRGKoder);
                }
                LagreTabell(unikLegekontaktDRGKodeTabell);
            }

            stopWatch.Stop();
            _logger.Info($"Lagringstid for {nameof(Opphold)}.{nameof(UnikLegekontaktDRGKode)}: {stopWatch.Elapsed}");
        }

        private DataTable LagUnikLegekontaktDRGKodeTabell()
        {
            var unikLegekontaktDRGKodeTabell = new DataTable("UnikLegekontaktDRGKode");
            var primærnøkkelKolonne = new DataColumn("Id") { DataType = Type.GetType("System.Int64") };
            unikLegekontaktDRGKodeTabell.Columns.Add(primærnøkkelKolonne);

            var drgKodeKolonne = new DataColumn("DRGKode") { DataType = Type.GetType("System.String") };
            unikLegekontaktDRGKodeTabell.Columns.Add(drgKodeKolonne);

            var oppholdIdKolonne = new DataColumn("Opphold_Id") { DataType = Type.GetType("System.Int64") };
            unikLegekontaktDRGKodeTabell.Columns.Add(oppholdIdKolonne);

            return unikLegekontaktDRGKodeTabell;
        }

        /// <summary>
        /// Post-increment writes the current key and then advances it. With an empty collection
        /// nothing is added and id is returned unchanged.
        /// </summary>
        private long LeggtilUnikLegekontaktDRGKode(DataTable tabell, long id, long oppholdId, IEnumerable<UnikLegekontaktDRGKode> unikeLegekontaktDRGKoder)
        {
            foreach (var unikLegekontaktDRGKode in unikeLegekontaktDRGKoder)
            {
                var dataRad = tabell.NewRow();
                dataRad["Id"] = id++;
                dataRad["Opphold_Id"] = oppholdId;
                // DRGKode is copied as is into a string column. No uniqueness is checked here, so
                // duplicates in the input become duplicate rows.
                dataRad["DRGKode"] = unikLegekontaktDRGKode.DRGKode;
                tabell.Rows.Add(dataRad);
            }
            return id;
        }
    }
}

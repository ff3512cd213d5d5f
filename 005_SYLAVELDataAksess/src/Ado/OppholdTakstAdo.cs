/*
 * Writes each Opphold's Takster as rows of a Takst table. Lagre creates the table with
 * LagOppholdTakstTabell, then passes each Opphold to LeggtilOppholdTakster together with a running
 * key that starts at the caller's first free key. The filled table is sent to the inherited
 * LagreTabell, and the time taken is logged.
 */
using SYLAVEL.Modell;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;

namespace SYLAVEL.DataAksess.Ado
{
    [ExcludeFromCodeCoverage]
    internal class OppholdTakstAdo : AdoBase
    {
        private readonly Logg.ISylavelLogger _logger;

        internal OppholdTakstAdo(Logg.ISylavelLogger logger)
        {
            _logger = logger;
        }

        internal void Lagre(IEnumerable<Opphold> oppholdsListe, long førsteLedigePrimærnøkkelTakst)
        {
            var stopWatch = System.Diagnostics.Stopwatch.StartNew();

            _logger.Info($"Lagrer tabell {nameof(Opphold)}.{nameof(Takst)}");
            using (var oppholdTakstTabell = LagOppholdTakstTabell())
            {
                var takstId = førsteLedigePrimærnøkkelTakst;
                foreach (var opphold in oppholdsListe)
                {
                    // Keys run on across Opphold: starting at 500, an Opphold with three Takster
                    // uses 500 to 502, and the next Opphold starts at 503.
                    takstId =
                        LeggtilOppholdTakster(oppholdTakstTabell, takstId, opphold.Id, opphold.Takster);
                }
                LagreTabell(oppholdTakstTabell);
            }

            stopWatch.Stop();
            _logger.Info($"Lagringstid for {nameof(Opphold)}.{nameof(Takst)}: {stopWatch.Elapsed}");
        }

        private DataTable LagOppholdTakstTabell()
        {
            var oppholdTakstTabell = new DataTable("Takst");
            var primærnøkkelKolonne = new DataColumn("Id") { DataType = Type.GetType("System.Int64") };
            oppholdTakstTabell.Columns.Add(primærnøkkelKolonne);

            var takstnummerKolonne = new DataColumn("Takstnummer") { DataType = Type.GetType("System.String") };
            oppholdTakstTabell.Columns.Add(takstnummerKolonne);

            var opphavEpisodeIdKolonne = new DataColumn("OpphavEpisode_Id") { DataType = Type.GetType("System.Int64"), AllowDBNull = true };
            oppholdTakstTabell.Columns.Add(opphavEpisodeIdKolonne);

            var oppholdIdKolonne = new DataColumn("Opphold_Id") { DataType = Type.GetType("System.Int64") };
            oppholdTakstTabell.Columns.Add(oppholdIdKolonne);

            return oppholdTakstTabell;
        }

        /// <summary>
        /// A null takster collection adds no rows and returns id unchanged, so the next Opphold
        /// continues from the same key.
        /// </summary>
        private long LeggtilOppholdTakster(DataTable tabell, long id, long oppholdId, IEnumerable<Takst> takster)
        {
            if (takster == null)
            {
                return id;
            }

            foreach (var takst in takster)
            {
                var dataRad = tabell.NewRow();
                // Post-increment stores the current key and then advances it, so the value
                // returned after the loop is one past the last key written.
                dataRad["Id"] = id++;
                dataRad["Opphold_Id"] = oppholdId;
                dataRad["Takstnummer"] = takst.Takstnummer;
                // Without an OpphavEpisode the column gets DBNull. The (object) cast gives the
                // conditional a common type.
                dataRad["OpphavEpisode_Id"] = takst.OpphavEpisode != null
                    ? takst.OpphavEpisode.Id
                    : (object)DBNull.Value;
                tabell.Rows.Add(dataRad);
            }
            return id;
        }
    }
}

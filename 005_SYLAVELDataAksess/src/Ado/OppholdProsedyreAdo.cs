/*
 * Writes the Prosedyrer of a set of Opphold as rows of a Prosedyre table. Lagre builds an empty
 * DataTable with LagProsedyreTabell, then walks the Opphold and lets LeggTilProsedyrer append each
 * one's Prosedyrer. A running primary key is passed from one call to the next, so keys stay
 * consecutive across Opphold. The filled table goes to the inherited LagreTabell, and the logged
 * time covers both building and saving.
 */
using SYLAVEL.Modell;
using System.Data;
using System.Diagnostics.CodeAnalysis;

namespace SYLAVEL.DataAksess.Ado
{
    [ExcludeFromCodeCoverage]
    internal class OppholdProsedyreAdo : AdoBase
    {
        private readonly Logg.ISylavelLogger _logger;

        internal OppholdProsedyreAdo(Logg.ISylavelLogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// førsteLedigePrimærnøkkelProsedyre is the first Id handed out; ids are assigned here from
        /// that start value, so the caller must supply one not already in use.
        /// </summary>
        internal void Lagre(IEnumerable<Opphold> oppholdsListe, long førsteLedigePrimærnøkkelProsedyre)
        {
            var stopWatch = System.Diagnostics.Stopwatch.StartNew();

            _logger.Info($"Lagrer tabell {nameof(Opphold)}.{nameof(Prosedyre)}");
            using (var prosedyreTabell = LagProsedyreTabell())
            {
                var prosedyreId = førsteLedigePrimærnøkkelProsedyre;
                foreach (var opphold in oppholdsListe)
                {
                    // The returned value is the next unused key: starting at 100, an Opphold with
                    // two Prosedyrer gets 100 and 101, and the next Opphold starts at 102.
                    prosedyreId =
                        LeggTilProsedyrer(prosedyreTabell, prosedyreId, opphold.Id, opphold.Prosedyrer);
                }
                LagreTabell(prosedyreTabell);
            }

            stopWatch.Stop();
            _logger.Info($"Lagringstid for {nameof(Opphold)}.{nameof(Prosedyre)}: {stopWatch.Elapsed}");
        }

        private DataTable LagProsedyreTabell()
        {
            var prosedyreTabell = new DataTable("Prosedyre");
            var primærnøkkelKolonne = new DataColumn("Id") { DataType = Type.GetType("System.Int64") };
            prosedyreTabell.Columns.Add(primærnøkkelKolonne);

            var prosedyreNrKolonne = new DataColumn("ProsedyreNr") { DataType = Type.GetType("System.Int32") };
            prosedyreTabell.Columns.Add(prosedyreNrKolonne);

            var opphavEpisodeIdKolonne = new DataColumn("OpphavEpisode_Id") { DataType = Type.GetType("System.Int64"), AllowDBNull = true };
            prosedyreTabell.Columns.Add(opphavEpisodeIdKolonne);

            var oppholdIdKolonne = new DataColumn("Opphold_Id") { DataType = Type.GetType("System.Int64") };
            prosedyreTabell.Columns.Add(oppholdIdKolonne);

            return prosedyreTabell;
        }

        /// <summary>
        /// Appends one row per Prosedyre, each tagged with oppholdId, and returns the key after the
        /// last one used. An empty collection adds nothing and returns prosedyreId unchanged.
        /// </summary>
        private long LeggTilProsedyrer(DataTable tabell, long prosedyreId, long oppholdId, IEnumerable<Prosedyre> prosedyrer)
        {
            foreach (var prosedyre in prosedyrer)
            {
                var dataRad = tabell.NewRow();
                dataRad["Id"] = prosedyreId;
                dataRad["ProsedyreNr"] = prosedyre.ProsedyreNr;
                // A Prosedyre without an OpphavEpisode is stored as DBNull in OpphavEpisode_Id,
                // which is the only column declared nullable explicitly.
                dataRad["OpphavEpisode_Id"] = prosedyre.OpphavEpisode != null ? prosedyre.OpphavEpisode.Id : DBNull.Value;
                dataRad["Opphold_Id"] = oppholdId;
                tabell.Rows.Add(dataRad);
                prosedyreId++;
            }
            return prosedyreId;
        }
    }
}

/*
 * Writes each Opphold's Tilstander as rows of a Tilstand table. Lagre builds the table and passes
 * every Opphold to LeggTilTilstander with a running key that starts at the caller's first free
 * key. The filled table is handed to the inherited LagreTabell, and the logged time covers both
 * building and saving.
 */
using SYLAVEL.Modell;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;

namespace SYLAVEL.DataAksess.Ado
{
    [ExcludeFromCodeCoverage]
    internal class OppholdTilstandAdo : AdoBase
    {
        private readonly Logg.ISylavelLogger _logger;

        internal OppholdTilstandAdo(Logg.ISylavelLogger logger)
        {
            _logger = logger;
        }

        internal void Lagre(IEnumerable<Opphold> oppholdsListe, long førsteLedigePrimærnøkkelTilstand)
        {
            var stopWatch = System.Diagnostics.Stopwatch.StartNew();

            _logger.Info($"Lagrer tabell {nameof(Opphold)}.{nameof(Tilstand)}");
            using (var tilstandTabell = LagTilstandTabell())
            {
                var tilstandId = førsteLedigePrimærnøkkelTilstand;
                foreach (var opphold in oppholdsListe)
                {
                    // Each call returns the next free key: starting at 10, two Tilstander on the
                    // first Opphold take 10 and 11, and the next Opphold starts at 12.
                    tilstandId =
                        LeggTilTilstander(tilstandTabell, tilstandId, opphold.Id, opphold.Tilstander);
                }
                LagreTabell(tilstandTabell);
            }

            stopWatch.Stop();
            _logger.Info($"Lagringstid for {nameof(Opphold)}.{nameof(Tilstand)}: {stopWatch.Elapsed}");
        }

        private DataTable LagTilstandTabell()
        {
            var tilstandTabell = new DataTable("Tilstand");
            var primærnøkkelKolonne = new DataColumn("Id") { DataType = Type.GetType("System.Int64") };
            tilstandTabell.Columns.Add(primærnøkkelKolonne);

            var erHovedtilstandKolonne = new DataColumn("ErHovedtilstand") { DataType = Type.GetType("System.Boolean"), AllowDBNull = true };
            tilstandTabell.Columns.Add(erHovedtilstandKolonne);

            var akseKolonne = new DataColumn("Akse") { DataType = Type.GetType("System.Int32"), AllowDBNull = true };
            tilstandTabell.Columns.Add(akseKolonne);

            var tilstandNrKolonne = new DataColumn("TilstandNr") { DataType = Type.GetType("System.Int32") };
            tilstandTabell.Columns.Add(tilstandNrKolonne);

            var opphavEpisodeIdKolonne = new DataColumn("OpphavEpisode_Id") { DataType = Type.GetType("System.Int64"), AllowDBNull = true };
            tilstandTabell.Columns.Add(opphavEpisodeIdKolonne);

            var oppholdIdKolonne = new DataColumn("Opphold_Id") { DataType = Type.GetType("System.Int64") };
            tilstandTabell.Columns.Add(oppholdIdKolonne);

            return tilstandTabell;
        }

        /// <summary>
        /// Appends one row per Tilstand, each pointing to oppholdId, and returns the key after the
        /// last one used. An empty collection returns tilstandId unchanged.
        /// </summary>
        private long LeggTilTilstander(DataTable tabell, long tilstandId, long oppholdId, IEnumerable<Tilstand> tilstander)
        {
            foreach (var tilstand in tilstander)
            {
                var dataRad = tabell.NewRow();
                dataRad["Id"] = tilstandId;
                dataRad["ErHovedtilstand"] = tilstand.ErHovedtilstand;
                // The int? cast makes Akse a nullable number, so a missing value falls back to
                // DBNull through ?? while a present one is stored as its int value.
                dataRad["Akse"] = (int?)tilstand.Akse ?? (object)DBNull.Value;
                dataRad["TilstandNr"] = tilstand.TilstandNr;
                // A Tilstand without an OpphavEpisode is stored with DBNull in OpphavEpisode_Id.
                dataRad["OpphavEpisode_Id"] = tilstand.OpphavEpisode != null ? tilstand.OpphavEpisode.Id : DBNull.Value;
                dataRad["Opphold_Id"] = oppholdId;
                tabell.Rows.Add(dataRad);
                // The key advances only after the row is added, so the returned value is one past
                // the last key written.
                tilstandId++;
            }
            return tilstandId;
        }
    }
}

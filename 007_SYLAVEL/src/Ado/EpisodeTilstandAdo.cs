/*
 * Collects the Tilstand entries of every Episode into a DataTable named #tmpTilstand and passes it
 * to OppdaterData, which is inherited from AdoBase, whereas the other Ado classes here call
 * LagreTabell. Lagre builds the schema, lets LeggTilTilstander append one row per Tilstand for
 * each episode in turn, and makes a single OppdaterData call for the whole table. Nullable values
 * are written as DBNull.Value.
 */
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using DataColumn = System.Data.DataColumn;
using SYLAVEL.Logg;
using SYLAVEL.Model;

namespace SYLAVEL.Ado
{
    internal class EpisodeTilstandAdo : AdoBase
    {
        private readonly ILogger _logger;

        internal EpisodeTilstandAdo(ILogger logger)
        {
            _logger = logger;
        }

        internal void Lagre(IEnumerable<Episode> episodeListe)
        {
            var stopWatch = Stopwatch.StartNew();
            _logger.Info("Oppdaterer tabell Opphold.Tilstand med ErHovedtilstand fra Episode");

            using (var outputTabell = LagTilstandTabell())
            {
                foreach (Episode episode in episodeListe)
                {
                    LeggTilTilstander(outputTabell, episode.Tilstander);
                }

                // Called once, after the tilstander of every episode have been added, and an empty
                // episode list still reaches this call with a zero-row table.
                OppdaterData(outputTabell);
            }
            stopWatch.Stop();
            _logger.Info("Lagringstid for oppdatering av Opphold.Tilstand: " + stopWatch.Elapsed);
        }

        private DataTable LagTilstandTabell()
        {
            var tabell = new DataTable("#tmpTilstand");
            var kolonne1 = new DataColumn("ErHovedtilstand") { DataType = typeof(bool), AllowDBNull = true };
            tabell.Columns.Add(kolonne1);
            var kolonne2 = new DataColumn("Akse") { DataType = typeof(int), AllowDBNull = true };
            tabell.Columns.Add(kolonne2);
            var kolonne3 = new DataColumn("TilstandNr") { DataType = typeof(int) };
            tabell.Columns.Add(kolonne3);
            var kolonne4 = new DataColumn("OpphavEpisode_Id") { DataType = typeof(long), AllowDBNull = true };
            tabell.Columns.Add(kolonne4);

            return tabell;

        }

        /// <summary>
        /// Adds one row per Tilstand in sequence order. A null tilstander sequence throws
        /// NullReferenceException in the foreach, because there is no null check here, unlike in
        /// EpisodekoblingAdo and OppholdHelsepersonAdo.
        /// </summary>
        private void LeggTilTilstander(DataTable tabell, IEnumerable<Tilstand> tilstander)
        {
            foreach (Tilstand tilstand in tilstander)
            {
                DataRow rad = tabell.NewRow();

                rad["ErHovedtilstand"] = tilstand.ErHovedtilstand != null ? (object)tilstand.ErHovedtilstand : System.DBNull.Value;
                rad["Akse"] = tilstand.Akse != null ? (object)tilstand.Akse : System.DBNull.Value;
                rad["TilstandNr"] = tilstand.TilstandNr;
                // Stores only the Id of the originating episode, and when there is no
                // OpphavEpisode the column gets DBNull.Value.
                rad["OpphavEpisode_Id"] = tilstand.OpphavEpisode != null ? (object)tilstand.OpphavEpisode.Id : System.DBNull.Value;

                tabell.Rows.Add(rad);
            }
        }

    }
}

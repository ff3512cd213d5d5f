/*
 * Collects every condition of every given episode into one in-memory DataTable and hands it to the
 * inherited OppdaterData in a single call, logging how long the work took. Lagre drives the flow:
 * LagTilstandTabell builds the empty four-column table, LeggTilTilstander appends one row per
 * condition, and the table is disposed once OppdaterData returns.
 */
using SYLAVEL.Model;
using SYLAVEL.Logg;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;

namespace SYLAVEL.Støtteklient.Ado
{
    internal class EpisodeTilstandAdo : AdoBase
    {
        private readonly ILogger _logger;

        internal EpisodeTilstandAdo(ILogger logger)
        {
            this._logger = logger;
        }

        /// <summary>
        /// An empty episode list still reaches OppdaterData, with a table that has columns but no
        /// rows.
        /// </summary>
        internal void Lagre(IEnumerable<Episode> episodeListe)
        {
            var stopwatch = Stopwatch.StartNew();
            _logger.Info("Oppdaterer tabell Opphold.Tilstand med ErHovedtilstand fra Episode");

            using (DataTable tilstandTabell = LagTilstandTabell())
            {
                foreach (var episode in episodeListe)
                {
                    // Tilstander is enumerated without a null check, so an episode whose
                    // Tilstander is null makes foreach throw NullReferenceException and stops the
                    // whole update.
                    LeggTilTilstander(tilstandTabell, episode.Tilstander);
                }

                OppdaterData(tilstandTabell);
            }

            stopwatch.Stop();
            _logger.Info("Lagringstid for oppdatering av Opphold.Tilstand: " + stopwatch.Elapsed);
        }

        #region Private methods

        private DataTable LagTilstandTabell()
        {
            DataTable tilstandTabell = new DataTable("#tmpTilstand"); //# fordi det er en midlertidig tabell.
            DataColumn dcErHovedtilstand = new DataColumn("ErHovedtilstand")
            {
                DataType = Type.GetType("System.Boolean"),
                AllowDBNull = true
            };
            tilstandTabell.Columns.Add(dcErHovedtilstand);
            DataColumn dcAkse = new DataColumn("Akse")
            {
                DataType = Type.GetType("System.Int32"),
                AllowDBNull = true
            };
            tilstandTabell.Columns.Add(dcAkse);
            DataColumn dcTilstandNr = new DataColumn("TilstandNr")
            {
                DataType = Type.GetType("System.Int32")
            };
            tilstandTabell.Columns.Add(dcTilstandNr);
            DataColumn dcOpphavEpisodeId = new DataColumn("OpphavEpisode_Id")
            {
                DataType = Type.GetType("System.Int64"),
                AllowDBNull = true
            };
            tilstandTabell.Columns.Add(dcOpphavEpisodeId);
            return tilstandTabell;
        }

        private void LeggTilTilstander(DataTable tabell, IEnumerable<Tilstand> tilstander)
        {
            foreach (var tilstand in tilstander)
            {
                DataRow dr = tabell.NewRow();
                dr["ErHovedtilstand"] = tilstand.ErHovedtilstand;
                // A missing Akse is written as DBNull.Value; the cast to object lets both branches
                // of the conditional share one type.
                dr["Akse"] = tilstand.Akse.HasValue ? (object)tilstand.Akse.GetValueOrDefault() : DBNull.Value;
                dr["TilstandNr"] = tilstand.TilstandNr;
                // Only the id of the originating episode is stored, and a missing OpphavEpisode
                // gives a database null.
                dr["OpphavEpisode_Id"] = tilstand.OpphavEpisode != null ? (object)tilstand.OpphavEpisode.Id : DBNull.Value;
                tabell.Rows.Add(dr);
            }
        }
        #endregion
    }
}

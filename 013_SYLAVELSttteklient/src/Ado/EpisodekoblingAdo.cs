/*
 * Flattens the episode links of every stay into (Episode_Id, Opphold_Id) rows of a DataTable named
 * EpisodeOppholdKobling and hands the table to the inherited LagreTabell in one call, logging the
 * time taken.
 */
using System.Collections.Generic;
using System.Data;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using System.Diagnostics;

namespace SYLAVEL.Støtteklient.Ado
{
    internal class EpisodekoblingAdo : AdoBase
    {
        private readonly ILogger _logger;

        internal EpisodekoblingAdo(ILogger logger)
        {
            _logger = logger;
        }

        internal void Lagre(IEnumerable<Opphold> oppholdsListe)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();

            _logger.Info("Lagrer tabell Episodekoblinger");

            using (DataTable episodekoblingTabell = LagEpisodeKoblingTabell())
            {
                // Each stay adds one row per link, and a stay without links adds none.
                foreach (Opphold opphold in oppholdsListe)
                {
                    LeggTilEpisodekoblinger(episodekoblingTabell, opphold.Id, opphold.EpisodeKoblinger);
                }

                LagreTabell(episodekoblingTabell);
            }

            stopwatch.Stop();

            _logger.Info("Lagringstid for Episodekoblinger: " + stopwatch.Elapsed);
        }

        private DataTable LagEpisodeKoblingTabell()
        {
            DataTable episodeOppholdKoblingTabell = new DataTable("EpisodeOppholdKobling");

            DataColumn column = new DataColumn("Episode_Id") { DataType = System.Type.GetType("System.Int64") };
            episodeOppholdKoblingTabell.Columns.Add(column);

            column = new DataColumn("Opphold_Id") { DataType = System.Type.GetType("System.Int64") };
            episodeOppholdKoblingTabell.Columns.Add(column);

            return episodeOppholdKoblingTabell;
        }

        /// <summary>
        /// Opphold_Id comes from the parameter, not from the link object. A null link list adds
        /// nothing. For example, a stay with Id 7 and three links gives three rows, each with
        /// Opphold_Id 7.
        /// </summary>
        private void LeggTilEpisodekoblinger(DataTable tabell, long oppholdId, IEnumerable<EpisodeOppholdKobling> episodeOppholdKoblinger)
        {
            if (episodeOppholdKoblinger == null) return;

            foreach (EpisodeOppholdKobling episodeOppholdKobling in episodeOppholdKoblinger)
            {
                DataRow tabellRad = tabell.NewRow();

                tabellRad["Episode_Id"] = episodeOppholdKobling.Episode_Id;
                tabellRad["Opphold_Id"] = oppholdId;

                tabell.Rows.Add(tabellRad);
            }
        }
    }
}

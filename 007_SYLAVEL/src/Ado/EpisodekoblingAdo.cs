/*
 * Writes the links between episodes and opphold as (Episode_Id, Opphold_Id) rows in a DataTable
 * named EpisodeOppholdKobling and passes the table to LagreTabell. Lagre walks the opphold list,
 * works out an Opphold_Id for each opphold, and lets LeggTilEpisodekoblinger add one row per
 * kobling with that id.
 */
using System.Collections.Generic;
using System.Data;
using DataColumn = System.Data.DataColumn;
using System.Diagnostics;
using SYLAVEL.Logg;
using SYLAVEL.Model;

namespace SYLAVEL.Ado
{
    internal class EpisodekoblingAdo : AdoBase
    {
        private readonly ILogger _logger;

        internal EpisodekoblingAdo(ILogger logger)
        {
            _logger = logger;
        }

        internal void Lagre(IEnumerable<Opphold> oppholdsListe, string inndatatype, long førsteLedigePrimærnøkkelOpphold)
        {
            var stopWatch = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell Episodekoblinger");

            using (var outputTabell = LagEpisodeKoblingTabell())
            {
                // Unless inndatatype is exactly "Opphold" (an ordinal, case-sensitive comparison),
                // ids are assigned by position starting from this key. Example: starting at 500
                // with three opphold gives the ids 500, 501 and 502.
                var oppholdId = førsteLedigePrimærnøkkelOpphold;

                foreach (var opphold in oppholdsListe)
                {
                    // In "Opphold" mode the opphold's own Id replaces the counter, so the
                    // increment below is overwritten on the next pass.
                    if (inndatatype == "Opphold")
                    {
                        oppholdId = opphold.Id;
                    }

                    LeggTilEpisodekoblinger(outputTabell, oppholdId, opphold.EpisodeKoblinger);

                    // Incremented even when an opphold has no koblinger, so positional ids stay
                    // matched to each opphold's place in the list.
                    oppholdId++;
                }

                LagreTabell(outputTabell);
            }
            stopWatch.Stop();
            _logger.Info("Lagringstid for Episodekoblinger: " + stopWatch.Elapsed);
        }

        private DataTable LagEpisodeKoblingTabell()
        {
            var tabell = new DataTable("EpisodeOppholdKobling");
            var kolonne1 = new DataColumn("Episode_Id") { DataType = typeof(long) };
            tabell.Columns.Add(kolonne1);

            var kolonne2 = new DataColumn("Opphold_Id") { DataType = typeof(long) };
            tabell.Columns.Add(kolonne2);

            return tabell;

        }

        private void LeggTilEpisodekoblinger(DataTable tabell, long oppholdId, IEnumerable<EpisodeOppholdKobling> episodeOppholdKoblinger)
        {
            // A null kobling list is treated as empty, and the caller still advances the opphold
            // id afterwards.
            if (episodeOppholdKoblinger == null)
            {
                return;
            }

            foreach (EpisodeOppholdKobling episodeOppholdKobling in episodeOppholdKoblinger)
            {
                DataRow rad = tabell.NewRow();

                rad["Episode_Id"] = episodeOppholdKobling.Episode_Id;
                rad["Opphold_Id"] = oppholdId;

                tabell.Rows.Add(rad);
            }
        }
    }
}

/*
 * Writes the links between episodes and stays as a two-column Int64 table named
 * EpisodeOppholdKobling, one row per EpisodeOppholdKobling in each stay. Lagre builds the table,
 * fills it stay by stay through LeggTilEpisodekoblinger, then hands it once to the inherited
 * LagreTabell and logs the elapsed time.
 */
using System.Data;
using SYLAVEL.Logg;
using SYLAVEL.Modell;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace SYLAVEL.DataAksess.Ado
{
    [ExcludeFromCodeCoverage(Justification = "Inneholder logikk som må kjøre mot databasen for å kunne testes")]
    internal class EpisodekoblingAdo : AdoBase
    {
        private readonly ISylavelLogger _logger;

        internal EpisodekoblingAdo(ISylavelLogger logger) => _logger = logger;

        internal void Lagre(IEnumerable<Opphold> oppholdsListe)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell Episodekoblinger");

            using (DataTable tabell = LagEpisodeKoblingTabell())
            {
                foreach (Opphold opphold in oppholdsListe)
                {
                    LeggTilEpisodekoblinger(tabell, opphold.Id, opphold.EpisodeKoblinger);
                }

                LagreTabell(tabell);
            }

            stopwatch.Stop();
            _logger.Info("Lagringstid for Episodekoblinger: " + stopwatch.Elapsed.ToString());
        }

        private System.Data.DataTable LagEpisodeKoblingTabell()
        {
            var tabell = new DataTable("EpisodeOppholdKobling");

            var episode_Id = new DataColumn("Episode_Id") { DataType = Type.GetType("System.Int64") };
            tabell.Columns.Add(episode_Id);

            var opphold_Id = new DataColumn("Opphold_Id") { DataType = Type.GetType("System.Int64") };
            tabell.Columns.Add(opphold_Id);

            return tabell;
        }

        /// <summary>
        /// Opphold_Id is taken from the oppholdId argument rather than from the link, so every row
        /// for a stay carries that stay's Id. A null link collection adds no rows, and duplicate
        /// links produce duplicate rows.
        /// </summary>
        private void LeggTilEpisodekoblinger(DataTable tabell, long oppholdId, IEnumerable<EpisodeOppholdKobling>? episodeOppholdKoblinger)
        {
            if (episodeOppholdKoblinger == null)
            {
                return;
            }

            foreach (var episodeOppholdKobling in episodeOppholdKoblinger)
            {
                var rad = tabell.NewRow();
                rad["Episode_Id"] = episodeOppholdKobling.Episode_Id;
                rad["Opphold_Id"] = oppholdId;

                tabell.Rows.Add(rad);
            }
        }
    }
}

/*
 * Marks which of a stay's conditions is its main condition for DRG grouping, by setting
 * ErHovedtilstand on the stay's Tilstander. For each stay with conditions it gets the contributing
 * episodes. If none of them has a DRG result other than "470", it clears every flag. Otherwise the
 * rehabilitation check or a ranking by cost weight picks one episode, whose own main condition is
 * copied over. Stay conditions are matched to episode conditions by originating episode,
 * TilstandNr and Akse, and the ranking also writes each episode's configured cost weight into its
 * DRG result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public partial class OppholdErHovedtilstand : RegelBase, IRegelOpphold
    {
        public Guid Id => new Guid("2B982477-9388-4441-9425-362A5A57350A");
        public string Beskrivelse => "Regel for fastsettelse av oppholdets hovedtilstand for DRG-gruppering";
        public DateTime GyldigFraDato => new DateTime(2014, 1, 1);
        public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

        public OppholdErHovedtilstand()
        {
        }

        public OppholdErHovedtilstand(int sekvensNummer) : base(sekvensNummer)
        {
        }
        
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var opphold in oppholdsListe)
            {
                // Stays without conditions are skipped and keep whatever flags they already have.
                if (opphold.Tilstander == null || opphold.Tilstander.Count == 0)
                    continue;

                List<Episode> episoderSomHarBidrattTilTilstandsListen;
                try
                {
                    episoderSomHarBidrattTilTilstandsListen = FinnEpisoderSomHarBidrattTilTilstandsListen(opphold);
                }
                catch (Exception e)
                {
                    // The error is logged with the patient number and rethrown unchanged, so one
                    // failing stay stops the whole rule.
                    logger.Error($"Det oppstod en feil. Pasientnr: {opphold.Pasient.Nr}", e);
                    throw;
                }

                // Also true when the episode list is empty, since All holds when there are no
                // elements.
                if (AlleDRGKoderErNullEller470(episoderSomHarBidrattTilTilstandsListen))
                {
                    SettIngenHovedtilstand(opphold.Tilstander);
                }
                else if (!ErRehabilitering(opphold))
                {
                    // ErRehabilitering runs first; when it returns true it has already set the
                    // main condition, so the ranking is skipped.
                    BestemHovedtilstandEtterKostandsvektVarighetOgUttidspunkt(konfigurasjon, episoderSomHarBidrattTilTilstandsListen, opphold);
                }
            }
        }

        private void SettIngenHovedtilstand(IEnumerable<Tilstand> tilstander)
        {
            foreach (var tilstand in tilstander)
            {
                tilstand.ErHovedtilstand = false;
            }
        }

        private void BestemHovedtilstandEtterKostandsvektVarighetOgUttidspunkt(Konfigurasjon konfigurasjon, IEnumerable<Episode> episoderSomHarBidrattTilTilstandsListen, Opphold opphold)
        {
            // Only episodes with a DRG result can be ranked. Since the all-null-or-470 check
            // failed before this call, at least one remains and First below finds an element.
            var liste = episoderSomHarBidrattTilTilstandsListen.Where(p => p.Resultat.DRGBeregningResultat != null).ToList();

            foreach (var episode in liste)
            {
                // Overwrites the cost weight in each episode's result with the configured weight
                // for its DRG code, so later readers of these results see this value.
                episode.Resultat.DRGBeregningResultat.Kostnadsvekt = konfigurasjon.Brukerkonfigurasjon.FinnDRG(episode.Resultat.DRGBeregningResultat.DRG.DRGKode).Kostnadsvekt;
            }

            // Highest cost weight wins; ties go to more 24-hour periods, then later discharge,
            // then higher EpisodeId. Example: two episodes with weight 1.4 and 3 and 5 periods
            // give the one with 5.
            var episodeSomHarHovedtilstand = liste.OrderByDescending(p => p.Resultat.DRGBeregningResultat.Kostnadsvekt).ThenByDescending(p => p.Resultat.LOS24Timersperioder).ThenByDescending(p => p.UtDatoTid).ThenByDescending(p => p.EpisodeId).First();

            var episodensHovedtilstand = episodeSomHarHovedtilstand.Tilstander.FirstOrDefault(x => x.ErHovedtilstand == true);

            // If the winning episode has no main condition, no flag on the stay changes.
            if (episodensHovedtilstand == null)
                return;

            var hoveTilstand = opphold.Tilstander.FirstOrDefault(tilstand => tilstand.OpphavEpisode == episodeSomHarHovedtilstand && tilstand.TilstandNr == episodensHovedtilstand.TilstandNr && tilstand.Akse == episodensHovedtilstand.Akse);
            // Only the matching condition is set to true; the stay's other conditions keep their
            // current flags.
            if (hoveTilstand != null)
            {
                hoveTilstand.ErHovedtilstand = true;
            }
        }

        private bool AlleDRGKoderErNullEller470(IEnumerable<Episode> episoderSomHarBidrattTilTilstandsListen)
        {
            return episoderSomHarBidrattTilTilstandsListen.All(p => p.Resultat.DRGBeregningResultat == null || p.Resultat.DRGBeregningResultat.DRG.DRGKode == "470");
        }

        private bool ErRehabilitering(Opphold opphold)
        {
            // The stay counts as rehabilitation only when its first counting episode has DRG 462A
            // or 462B. In that case that episode's main condition is flagged on the stay and true
            // is returned. Each First call throws if that episode is not among the stay's
            // episodes, has no main condition, or has no matching stay condition.
            var episode = opphold.Episoder.First(p => p == opphold.FørsteTellendeEpisode);

            if (episode.Resultat.DRGBeregningResultat == null)
                return false;
            
            if (episode.Resultat.DRGBeregningResultat.DRG.DRGKode != "462A" && episode.Resultat.DRGBeregningResultat.DRG.DRGKode != "462B")
                return false;

            var tilstand = episode.Tilstander.First(tilstand => tilstand.ErHovedtilstand == true);

            var tilstandsNrForHovedtilstand = tilstand.TilstandNr;
            var akseForHovedtilstand = tilstand.Akse;

            var opholdsTilstand = opphold.Tilstander.First(tilstand => tilstand.OpphavEpisode == opphold.FørsteTellendeEpisode && tilstand.TilstandNr == tilstandsNrForHovedtilstand && tilstand.Akse == akseForHovedtilstand);
            opholdsTilstand.ErHovedtilstand = true;

            return true;
        }
    }
}

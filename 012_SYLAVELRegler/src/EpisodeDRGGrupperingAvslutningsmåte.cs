/*
 * Sets each episode's DRG discharge type in its result by checking the discharge condition first
 * and the destination second. A missing condition, or a missing destination when the condition is
 * not death, leaves the result null.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
#pragma warning disable CS1591

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Rule that maps an episode's discharge condition and destination to the DRG discharge type:
    /// died, transferred or alive.
    /// </summary>
    public class EpisodeDRGGrupperingAvslutningsmåte : RegelBase, IRegelOpphold
    {
        /// <summary>
        /// The same fixed identifier is rebuilt from one string on every read, so the value never
        /// changes between calls.
        /// </summary>
        public override Guid Id
        {
            get { return new Guid("6CE3D4D0-EDBC-4166-85B8-94BEFF4EA2AD"); }
        }

        public override string Beskrivelse
        {
            get { return "Regel for beregning av episodens avslutingsmåte for DRG-grupperingsformål"; }
        }

        /// <summary>
        /// The validity bounds are constant values, created fresh on each read.
        /// </summary>
        public override DateTime GyldigFraDato
        {
            get { return new DateTime(2014, 1, 1); }
        }

        public override DateTime GyldigTilDato
        {
            get { return new DateTime(2099, 12, 31); }
        }

        public EpisodeDRGGrupperingAvslutningsmåte()
        {
        }

        /// <summary>
        /// The sequence number is handed to the base class unchanged.
        /// </summary>
        public EpisodeDRGGrupperingAvslutningsmåte(int sekvensNummer)
           : base(sekvensNummer)
        {
        }

        /// <summary>
        /// Every episode in the list gets its result field overwritten, including null, so earlier
        /// values never survive this rule.
        /// </summary>
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var episode in episoder)
            {
                // The discharge condition is checked before the destination, so codes 2 and 3 give
                // "died" whatever the destination is.
                if (episode.UtTilstand == null)
                {
                    // The destination is never consulted here, so an episode with a destination
                    // but no condition still gets null.
                    episode.Resultat.DRGGrupperingAvslutningsmåte = null;
                }
                else if (episode.UtTilstand == Konstanter.UtTilstandSomDød ||
                            episode.UtTilstand == Konstanter.UtTilstandSuicid)
                {
                    episode.Resultat.DRGGrupperingAvslutningsmåte = SYLAVEL.Model.Konstanter.DRGAvslutningsmåteDød;
                }
                else if (episode.TilSted == null)
                {
                    // Reached only when a condition is present and is not a death code.
                    episode.Resultat.DRGGrupperingAvslutningsmåte = null;
                }
                else if (episode.TilSted == Konstanter.TilStedAnnenHelseinstitusjonInnenSpesialisthelsetjenestenUnntattDPS || episode.TilSted == Konstanter.TilStedUtlandet || episode.TilSted == Konstanter.TilStedAngittGjennomRapportertOrganisasjonsnummer)
                {
                    // A match on any one of these three destination constants counts as a
                    // transfer.
                    episode.Resultat.DRGGrupperingAvslutningsmåte = SYLAVEL.Model.Konstanter.DRGAvslutningsmåteVideresent;
                }
                else
                {
                    // Any other non-null destination, for a non-death condition, counts as
                    // discharged alive.
                    episode.Resultat.DRGGrupperingAvslutningsmåte = SYLAVEL.Model.Konstanter.DRGAvslutningsmåteLevende;
                }
            }
        }
    }
}

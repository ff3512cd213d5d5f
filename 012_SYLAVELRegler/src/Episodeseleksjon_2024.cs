/*
 * Decides for each episode whether it may be used to build stays and whether it may dominate the
 * stay description. Both flags start true, and every configured condition the episode meets ANDs
 * in the flags of its configuration row, so a row can clear a flag but never set it back. After
 * the configured conditions, fixed overrides clear both flags for episodes without real patient
 * contact, for indirect help without a DRG and for light treatment contacts. A final step keeps
 * the rule that a non-valid episode is never dominant. The outcome depends on ErSærfinansiert,
 * ErPHVEllerTSB, ErLysbehandling and other Resultat fields being filled before this rule runs.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using System;
using System.Collections.Generic;
using DRG;
using System.Linq;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Regel for seleksjon av Episoder før Opphold konstrueres på bakrunn av OFPs vilkår for debitering
    /// </summary>
    public class Episodeseleksjon_2024 : RegelBase, IRegelOpphold
    {
        /// <summary>
        /// Each constant is matched against VilkårNr of the configured condition rows; a number
        /// with no row has no effect.
        /// </summary>
        private const int VilkårNrForErSærfinansiert = 1;
        private const int VilkårNrForErPHVEllerTSB = 2;
        private const int VilkårNrForErIndirekteHelsehjelp = 3;
        private const int VilkårNrForEpisodeUtførtAvAvdelingGodkjentForISF = 4;
        private const int VilkårNrForErDødVedAnkomst = 5;
        private const int VilkårNrErIkkePHVEllerTSB = 6;
        /// <summary>
        /// Condition 7 narrows condition 2 to department stays.
        /// </summary>
        private const int VilkårNrAvdelingsOppholdErPHVEllerTSB = 7;
        #region IRegel Members

        public Guid Id => new Guid("365EAB76-0F54-436D-A124-B0271619D8B7");

        public string Beskrivelse => "Regel for seleksjon av episoder for konstruksjon og beskrivelse av opphold ";

        public DateTime GyldigFraDato => new DateTime(2024, 1, 1);
        public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

        /// <summary>
        /// Konstruktør som tar imot et sekvensnummer dette brukes for å bestemme sorteringsrekkefølgen for reglene som skal utføres
        /// </summary>
        /// <param name="sekvensNummer">Int, sekvensnummer som benyttes ved utføring av reglen</param>
        public Episodeseleksjon_2024()
        {
        }

        public Episodeseleksjon_2024(int sekvensNummer) : base(sekvensNummer)
        {
        }

        /// <summary>
        /// Utfører regelen
        /// </summary>
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // The whole block of configured conditions below is skipped when this list is empty,
            // which leaves only the fixed overrides.
            List<EpisodeseleksjonVilkår> episodeseleksjonVilkårList = konfigurasjon.Brukerkonfigurasjon.EpisodeseleksjonVilkårListe;
            // DRG codes listed here exempt an indirect help episode from condition 3, so such
            // episodes are not restricted by that row.
            List<KodeUnntak> kodeUnntakListe = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "DRGKoder for Episoder som alltid skal danne Opphold").ToList();
            // Both flags are reset on each run, so results from an earlier run do not carry over.
            foreach (Episode episode in episoder)
            {
                // Episoden er både gyldig og dominant, men dette kan bli endret om vi kommer borti vilkår som setter den i andre kategorier
                episode.Resultat.ErGyldigForOppholdskonstruksjon = true;
                episode.Resultat.ErDominantForOppholdsbeskrivelse = true;

                
                // VilkårNr 1 er for særfinansierte episoder
                if (episodeseleksjonVilkårList.Count>0)
                {
                    if (episode.Resultat.ErSærfinansiert)
                    {
                        // FirstOrDefault takes the first row with this number; further rows with
                        // the same number are ignored, and a missing row leaves the flags
                        // untouched.
                        EpisodeseleksjonVilkår vilkårErSærfinansiert = episodeseleksjonVilkårList.FirstOrDefault(p => p.VilkårNr == VilkårNrForErSærfinansiert);
                        if (vilkårErSærfinansiert != null)
                        {
                            // For example, a row with valid true and dominant false leaves the
                            // episode valid but no longer dominant, and a later row with true
                            // cannot restore it.
                            episode.Resultat.ErGyldigForOppholdskonstruksjon &= vilkårErSærfinansiert.ErGyldigForOppholdskonstruksjon;
                            episode.Resultat.ErDominantForOppholdsbeskrivelse &= vilkårErSærfinansiert.ErDominantForOppholdsbeskrivelse;
                        }
                    }

                    // VilkårNr 2 er for PHV / TSB episoder
                    if (episode.Resultat.ErPHVEllerTSB)
                    {
                        EpisodeseleksjonVilkår helsekodeForArtskode = episodeseleksjonVilkårList.FirstOrDefault(p => p.VilkårNr == VilkårNrForErPHVEllerTSB);
                        if (helsekodeForArtskode != null)
                        {
                            episode.Resultat.ErGyldigForOppholdskonstruksjon &= helsekodeForArtskode.ErGyldigForOppholdskonstruksjon;
                            episode.Resultat.ErDominantForOppholdsbeskrivelse &= helsekodeForArtskode.ErDominantForOppholdsbeskrivelse;
                        }
                    }

                    // VilkårNr 3 er for indirekte helsehjelp
                    if (episode.Resultat.ErIndirekteHelsehjelp && episode.Resultat.DRGBeregningResultat != null && episode.Resultat.DRGBeregningResultat.DRG != null && !kodeUnntakListe.Any(x => x.Kode == episode.Resultat.DRGBeregningResultat.DRG.DRGKode))
                    {
                        // Condition 3 only applies when the episode has a DRG that is not in the
                        // exception list; indirect help without a DRG is handled by the fixed
                        // override further down.
                        EpisodeseleksjonVilkår indirekteHelsehjelp = episodeseleksjonVilkårList.FirstOrDefault(p => p.VilkårNr == VilkårNrForErIndirekteHelsehjelp);
                        if (indirekteHelsehjelp != null)
                        {
                            episode.Resultat.ErGyldigForOppholdskonstruksjon &= indirekteHelsehjelp.ErGyldigForOppholdskonstruksjon;
                            episode.Resultat.ErDominantForOppholdsbeskrivelse &= indirekteHelsehjelp.ErDominantForOppholdsbeskrivelse;
                        }
                    }
                    // VilkårNr 4 for episoder som ikke er utført av godkjent ISFavdeling
                    if (!episode.Resultat.ErUtførtAvISFGodkjentAvdeling)
                    {
                        // Condition 4 applies to episodes that were not performed by a department
                        // approved for ISF.
                        EpisodeseleksjonVilkår utførtAvGodkjentISFAvdeling = episodeseleksjonVilkårList.FirstOrDefault(p => p.VilkårNr == VilkårNrForEpisodeUtførtAvAvdelingGodkjentForISF);
                        if (utførtAvGodkjentISFAvdeling != null)
                        {
                            episode.Resultat.ErGyldigForOppholdskonstruksjon &= utførtAvGodkjentISFAvdeling.ErGyldigForOppholdskonstruksjon;
                            episode.Resultat.ErDominantForOppholdsbeskrivelse &= utførtAvGodkjentISFAvdeling.ErDominantForOppholdsbeskrivelse;
                        }
                    }
                    // VilkårNr 5 for Episoder med Død ved ankomst
                    if (episode.Resultat.ErDødVedAnkomst)
                    {
                        // This row is applied only when the episode is marked dead on arrival.
                        EpisodeseleksjonVilkår dødVedAnkomst= episodeseleksjonVilkårList.FirstOrDefault(p => p.VilkårNr == VilkårNrForErDødVedAnkomst);
                        if (dødVedAnkomst != null)
                        {
                            episode.Resultat.ErGyldigForOppholdskonstruksjon &= dødVedAnkomst.ErGyldigForOppholdskonstruksjon;
                            episode.Resultat.ErDominantForOppholdsbeskrivelse &= dødVedAnkomst.ErDominantForOppholdsbeskrivelse;
                        }
                    }
                    // VilkårNr 6 for Episoder som ikke er PHV eller TSB
                    if (!episode.Resultat.ErPHVEllerTSB)
                    {
                        // Together with condition 2, this means every episode gets exactly one of
                        // rows 2 and 6 applied, when both rows exist.
                        EpisodeseleksjonVilkår erIkkePHVEllerTSB = episodeseleksjonVilkårList.FirstOrDefault(p => p.VilkårNr == VilkårNrErIkkePHVEllerTSB);
                        if (erIkkePHVEllerTSB != null)
                        {
                            episode.Resultat.ErGyldigForOppholdskonstruksjon &= erIkkePHVEllerTSB.ErGyldigForOppholdskonstruksjon;
                            episode.Resultat.ErDominantForOppholdsbeskrivelse &= erIkkePHVEllerTSB.ErDominantForOppholdsbeskrivelse;
                        }
                    }
                    // Condition 7 applies only to PHV or TSB episodes with a department stay, which
                    // also meet condition 2, so both rows are applied to them.
                    if (episode.Resultat.ErPHVEllerTSB && episode.Resultat.Spesialisering == SYLAVEL.Model.Enums.EpisodeSpesialisering.Avdelingsopphold)
                    {
                        // Because rows 2 and 7 are both ANDed, a false in either one clears the
                        // flag for these episodes.
                        EpisodeseleksjonVilkår avdelingsOppholdErPHVEllerTSB = episodeseleksjonVilkårList.FirstOrDefault(p => p.VilkårNr == VilkårNrAvdelingsOppholdErPHVEllerTSB);
                        if (avdelingsOppholdErPHVEllerTSB != null)
                        {
                            episode.Resultat.ErGyldigForOppholdskonstruksjon &= avdelingsOppholdErPHVEllerTSB.ErGyldigForOppholdskonstruksjon;
                            episode.Resultat.ErDominantForOppholdsbeskrivelse &= avdelingsOppholdErPHVEllerTSB.ErDominantForOppholdsbeskrivelse;
                        }
                    }


                }
                    
                // This override and the ones after it run even when no condition rows are
                // configured, and they assign false outright rather than ANDing.
                if (episode.Resultat.ErIkkeReellPasientkontakt)
                {
                    episode.Resultat.ErGyldigForOppholdskonstruksjon = false;
                    episode.Resultat.ErDominantForOppholdsbeskrivelse = false;
                }

                if (episode.Resultat.ErIndirekteHelsehjelp)
                {
                    // An indirect help episode with no DRG result, or with a result lacking a DRG,
                    // cannot be used at all, whatever its configuration rows said.
                    if (episode.Resultat.DRGBeregningResultat == null || (episode.Resultat.DRGBeregningResultat != null && episode.Resultat.DRGBeregningResultat.DRG == null))
                    {
                        episode.Resultat.ErGyldigForOppholdskonstruksjon = false;
                        episode.Resultat.ErDominantForOppholdsbeskrivelse = false;
                    }                    
                }

                // Light treatment is excluded only at contact level; a department stay marked as
                // light treatment keeps the flags from the conditions above.
                if(episode.Resultat.ErLysbehandling && episode.Resultat.Spesialisering == SYLAVEL.Model.Enums.EpisodeSpesialisering.Kontakt)
                {
                    episode.Resultat.ErGyldigForOppholdskonstruksjon = false;
                    episode.Resultat.ErDominantForOppholdsbeskrivelse = false;
                }

                // Keeps dominant implying valid: a row with valid false and dominant true would
                // otherwise leave an invalid episode dominant.
                if(!episode.Resultat.ErGyldigForOppholdskonstruksjon)
                {
                    episode.Resultat.ErDominantForOppholdsbeskrivelse = false;
                }

            }
        }
        #endregion
    }
}

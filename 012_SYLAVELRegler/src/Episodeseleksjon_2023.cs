/*
 * Marks each episode with two flags: whether it may take part in building stays, and whether it
 * may be dominant in describing a stay, for the 2023 rule period. Utfør sets both flags to true
 * for every episode and then narrows them. It first applies the user-configured list of waivable
 * conditions, then fixed exclusions for episodes that are not real patient contact or are indirect
 * health help without a DRG. After the reset the flags can only be cleared, so values left on an
 * episode by an earlier run are discarded.
 */
namespace SYLAVEL.Regler
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using SYLAVEL.Logg;
    using SYLAVEL.Model;
    using static SYLAVEL.Model.Enums;
    using SYLAVEL.Model.Konfigurasjon;

    /// <summary>
    /// Regel for episodeseleksjon pasient opphold NPR2023
    /// </summary>
    public class Episodeseleksjon_2023 : RegelBase, IRegelOpphold
    {
        /// <summary>
        /// Condition numbers matched against VilkårNr in the configured list; each names the
        /// episode property that must hold before that entry's flags are applied.
        /// </summary>
        private const int VilkårNrForErSærfinansiert = 1;
        private const int VilkårNrForErPHVEllerTSB = 2;
        private const int VilkårNrForErIndirekteHelsehjelp = 3;
        private const int VilkårNrForEpisodeUtførtAvAvdelingGodkjentForISF = 4;
        private const int VilkårNrForErDødVedAnkomst = 5;
        private const int VilkårNrErIkkePHVEllerTSB = 6;
        private const int VilkårNrAvdelingsOppholdErPHVEllerTSB = 7;

        /// <inheritdoc />
        public Guid Id => new Guid("D838EE7F-C086-4D17-B47B-F8392AF16213");

        /// <inheritdoc />
        public string Beskrivelse => "Regel for seleksjon av episoder for konstruksjon og beskrivelse av opphold ";

        /// <inheritdoc />
        public DateTime GyldigFraDato => new DateTime(2023, 1, 1);

        /// <inheritdoc />
        public DateTime GyldigTilDato => new DateTime(2023, 12, 31);

        /// <summary>
        /// Initierer en ny instans av klassen
        /// </summary>
        public Episodeseleksjon_2023()
        {
        }

        /// <summary>
        /// Initierer en ny instans av klassen.
        /// </summary>
        /// <param name="sekvensNummer">Rekkefølgen regelen skal kjøres i</param>
        public Episodeseleksjon_2023(int sekvensNummer)
            : base(sekvensNummer)
        {
        }

        /// <inheritdoc />
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // Each entry in this list carries a condition number and the two flag values to AND
            // into the episode; a condition with no entry leaves the flags untouched.
            var vilkårSomKanSløyfes = konfigurasjon.Brukerkonfigurasjon.EpisodeseleksjonVilkårListe;
            // Only exception entries with this exact type text are kept; their codes are DRG codes
            // that exempt an indirect-health-help episode from condition 3.
            var unntaksDRGKoder = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "DRGKoder for Episoder som alltid skal danne Opphold").ToList();
            foreach (var episode in episoder)
            {
                // Konstruer opphold sjekker
                episode.Resultat.ErGyldigForOppholdskonstruksjon = true;
                // Both flags start true for each episode, so the steps below can only turn them
                // off; configured entries are combined with &= and cannot restore a flag that
                // another step has cleared.
                episode.Resultat.ErDominantForOppholdsbeskrivelse = true;

                // With an empty condition list all seven configured checks are skipped, and only
                // the fixed exclusions further down apply.
                if (vilkårSomKanSløyfes.Count > 0)
                {
                    if (episode.Resultat.ErSærfinansiert)
                    {
                        // FirstOrDefault means that if several entries share a condition number,
                        // only the first one in the list is used.
                        EpisodeseleksjonVilkår vilkår = vilkårSomKanSløyfes.FirstOrDefault(p => p.VilkårNr == VilkårNrForErSærfinansiert);
                        if (vilkår != null)
                        {
                            // Sjekk om opphold skal skilles med avvikende resultat for denne episodetypen
                            episode.Resultat.ErGyldigForOppholdskonstruksjon &= vilkår.ErGyldigForOppholdskonstruksjon;
                            episode.Resultat.ErDominantForOppholdsbeskrivelse &= vilkår.ErDominantForOppholdsbeskrivelse;
                        }
                    }

                    if (episode.Resultat.ErPHVEllerTSB)
                    {
                        EpisodeseleksjonVilkår vilkår = vilkårSomKanSløyfes.FirstOrDefault(p => p.VilkårNr == VilkårNrForErPHVEllerTSB);
                        if (vilkår != null)
                        {
                            // Sjekk om opphold skal skilles med avvikende resultat for denne episodetypen
                            episode.Resultat.ErGyldigForOppholdskonstruksjon &= vilkår.ErGyldigForOppholdskonstruksjon;
                            episode.Resultat.ErDominantForOppholdsbeskrivelse &= vilkår.ErDominantForOppholdsbeskrivelse;
                        }
                    }

                    // Condition 3 applies only when a DRG has been set and its code is not among
                    // the exception DRG codes; an indirect-health-help episode without a DRG is
                    // handled by the fixed check further down instead.
                    if (episode.Resultat.ErIndirekteHelsehjelp && episode.Resultat.DRGBeregningResultat?.DRG != null && !unntaksDRGKoder.Any(x => x.Kode == episode.Resultat.DRGBeregningResultat.DRG.DRGKode))
                    {
                        EpisodeseleksjonVilkår vilkår = vilkårSomKanSløyfes.FirstOrDefault(p => p.VilkårNr == VilkårNrForErIndirekteHelsehjelp);
                        if (vilkår != null)
                        {
                            // Sjekk om opphold skal skilles med avvikende resultat for denne episodetypen
                            episode.Resultat.ErGyldigForOppholdskonstruksjon &= vilkår.ErGyldigForOppholdskonstruksjon;
                            episode.Resultat.ErDominantForOppholdsbeskrivelse &= vilkår.ErDominantForOppholdsbeskrivelse;
                        }
                    }

                    // Condition 4 is negated: it applies to episodes not performed by a department
                    // approved for ISF.
                    if (!episode.Resultat.ErUtførtAvISFGodkjentAvdeling)
                    {
                        EpisodeseleksjonVilkår vilkår = vilkårSomKanSløyfes.FirstOrDefault(p => p.VilkårNr == VilkårNrForEpisodeUtførtAvAvdelingGodkjentForISF);
                        if (vilkår != null)
                        {
                            // Sjekk om opphold skal skilles med avvikende resultat for denne episodetypen
                            episode.Resultat.ErGyldigForOppholdskonstruksjon &= vilkår.ErGyldigForOppholdskonstruksjon;
                            episode.Resultat.ErDominantForOppholdsbeskrivelse &= vilkår.ErDominantForOppholdsbeskrivelse;
                        }
                    }

                    if (episode.Resultat.ErDødVedAnkomst)
                    {
                        EpisodeseleksjonVilkår vilkår = vilkårSomKanSløyfes.FirstOrDefault(p => p.VilkårNr == VilkårNrForErDødVedAnkomst);
                        if (vilkår != null)
                        {
                            // Sjekk om opphold skal skilles med avvikende resultat for denne episodetypen
                            episode.Resultat.ErGyldigForOppholdskonstruksjon &= vilkår.ErGyldigForOppholdskonstruksjon;
                            episode.Resultat.ErDominantForOppholdsbeskrivelse &= vilkår.ErDominantForOppholdsbeskrivelse;
                        }
                    }

                    // Conditions 2 and 6 are complementary, so every episode meets exactly one of
                    // them; condition 7 below is a narrower case of condition 2, and an episode
                    // that meets it gets both entries applied.
                    if (!episode.Resultat.ErPHVEllerTSB)
                    {
                        EpisodeseleksjonVilkår vilkår = vilkårSomKanSløyfes.FirstOrDefault(p => p.VilkårNr == VilkårNrErIkkePHVEllerTSB);
                        if (vilkår != null)
                        {
                            // Sjekk om opphold skal skilles med avvikende resultat for denne episodetypen
                            episode.Resultat.ErGyldigForOppholdskonstruksjon &= vilkår.ErGyldigForOppholdskonstruksjon;
                            episode.Resultat.ErDominantForOppholdsbeskrivelse &= vilkår.ErDominantForOppholdsbeskrivelse;
                        }
                    }

                    // Example: a PHV/TSB department-stay episode with entry 2 set to (valid true,
                    // dominant false) and entry 7 set to (valid false, dominant true) ends with
                    // both flags false, since each AND keeps any earlier false.
                    if (episode.Resultat.ErPHVEllerTSB && episode.Resultat.Spesialisering == EpisodeSpesialisering.Avdelingsopphold)
                    {
                        EpisodeseleksjonVilkår vilkår = vilkårSomKanSløyfes.FirstOrDefault(p => p.VilkårNr == VilkårNrAvdelingsOppholdErPHVEllerTSB);
                        if (vilkår != null)
                        {
                            // Sjekk om opphold skal skilles med avvikende resultat for denne episodetypen
                            episode.Resultat.ErGyldigForOppholdskonstruksjon &= vilkår.ErGyldigForOppholdskonstruksjon;
                            episode.Resultat.ErDominantForOppholdsbeskrivelse &= vilkår.ErDominantForOppholdsbeskrivelse;
                        }
                    }
                }

                // Sjekk om episode er Egenandel (x), Feilført(f) eller annen ikke reell pasientkontakt (null) og skal derfor verken inngå i opphold eller beskrivelse av opphold
                if (episode.Resultat.ErIkkeReellPasientkontakt)
                {
                    // This override runs after the configured checks, so no configuration can keep
                    // such an episode in stay construction or description.
                    episode.Resultat.ErGyldigForOppholdskonstruksjon = false;
                    episode.Resultat.ErDominantForOppholdsbeskrivelse = false;
                }

                // Hvis indirekte helsehjelp må sjekken gjøres etter at DRG er satt
                if (episode.Resultat.ErIndirekteHelsehjelp)
                {
                    // An indirect-health-help episode with no DRG result, or with a result that
                    // has no DRG, is excluded outright; the configurable condition 3 above only
                    // covered episodes that have a DRG.
                    if (episode.Resultat.DRGBeregningResultat == null || (episode.Resultat.DRGBeregningResultat != null && episode.Resultat.DRGBeregningResultat.DRG == null))
                    {
                        episode.Resultat.ErGyldigForOppholdskonstruksjon = false;
                        episode.Resultat.ErDominantForOppholdsbeskrivelse = false;
                    }
                }

                // A dominant episode must also be valid for construction: for example, valid false
                // and dominant true becomes dominant false, while valid true leaves dominant as it
                // was.
                episode.Resultat.ErDominantForOppholdsbeskrivelse &= episode.Resultat.ErGyldigForOppholdskonstruksjon;
            }
        }
    }
}

/*
 * Decides for each episode whether it may be used to build stays (ErGyldigForOppholdskonstruksjon)
 * and whether it may dominate the stay description (ErDominantForOppholdsbeskrivelse). Both flags
 * start true, and the configured selection conditions can only clear them: each condition that
 * matches the episode finds its entry by number and ANDs in that entry's two flags. Non-real
 * patient contacts are then forced to false, and an episode whose DRG code is on the configured
 * exception list is forced back to true. The code reads results that other rules write, such as
 * ErSærfinansiert and Spesialisering, so those rules must run before this one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using static SYLAVEL.Model.Enums;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public class Episodeseleksjon : RegelBase, IRegelOpphold
    {
        #region IRegelOpphold Members

        public Guid Id { get { return new Guid("8A66A8E9-F606-4043-8A3E-0428E3738E33"); } }
        public string Beskrivelse { get { return "Regel for seleksjon av episoder for konstruksjon og beskrivelse av opphold "; } }
        public DateTime GyldigFraDato { get { return new DateTime(2014, 1, 1); } }
        public DateTime GyldigTilDato { get { return new DateTime(2020, 12, 31); } }

        public Episodeseleksjon() { }

        public Episodeseleksjon(int sekvensNummer) : base(sekvensNummer)
        {
        }
        #endregion

        /*  
	        Vilkårskode | Vilkår

	        1 Ekskluder episoder som er særfinansierte
	        2 Ekskluder episodene som er psykisk helsevern og tverrfaglig spesilalisert rusbehandling (TSB)
	        3 Ekskluder episodene som er indirekte helsehjelp
	        4 Ekskluder episodene som er utført av avdelinger som ikke er godkjent for ISF og tilleggspoeng		
	        5 Ekskluder episoder som er døde ved innleggelse
	        6 Ekskluder episoder som er normal somatisk episoder  (tilsvarer psykisk helsevern=false og TBS=false, legger til et filter i SQL-spørringene)
	        7 Gjelder DRG psykiatri: Episoder som ligger i et avdelingsopphold innenfor PHV og som ikke er en kontakt (og dermed heller ikke døgnkontakt) eller en av DRGene som alltid danner opphold.
        */
        const int VilkårNrForErSærfinansiert = 1;
        const int VilkårNrForErPHVEllerTSB = 2;
        const int VilkårNrForErIndirekteHelsehjelp = 3;
        const int VilkårNrForEpisodeUtførtAvAvdelingGodkjentForISF = 4;
        const int VilkårNrForErDødVedAnkomst = 5;
        const int VilkårNrErIkkePHVEllerTSB = 6;
        /// <summary>
        /// Condition numbers are matched against VilkårNr in the configured condition list. A
        /// number with no entry there has no effect.
        /// </summary>
        const int VilkårNrAvdelingsOppholdErPHVEllerTSB = 7;

        #region IRegelOpphold Members

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // The condition list is read once and shared by all episodes. Its entries decide the
            // outcome; the numbers above only pick which entry applies.
            var episodeseleksjonVilkårListe = konfigurasjon.Brukerkonfigurasjon.EpisodeseleksjonVilkårListe;

            foreach (var episode in episoder)
            {
                // Both flags are reset to true on every run, so results from an earlier run never
                // carry over.
                episode.Resultat.ErGyldigForOppholdskonstruksjon = true;
                episode.Resultat.ErDominantForOppholdsbeskrivelse = true;

                // With an empty list all seven conditions are skipped, and both flags stay true
                // unless the later overrides apply.
                if (episodeseleksjonVilkårListe.Count > 0)
                {
                    #region 1 Ekskluder episoder som er særfinansierte

                    if (episode.Resultat.ErSærfinansiert)
                    {
                        var episodeseleksjonVilkår = episodeseleksjonVilkårListe.FirstOrDefault(p => p.VilkårNr == VilkårNrForErSærfinansiert);
                        // Only the first entry with this number is used. &= means the entry can
                        // clear a flag but never set it. For example, an entry with
                        // ErGyldigForOppholdskonstruksjon true and
                        // ErDominantForOppholdsbeskrivelse false keeps the episode for
                        // construction but stops it from dominating.
                        if (episodeseleksjonVilkår != null)
                        {
                            episode.Resultat.ErGyldigForOppholdskonstruksjon &= episodeseleksjonVilkår.ErGyldigForOppholdskonstruksjon;
                            episode.Resultat.ErDominantForOppholdsbeskrivelse &= episodeseleksjonVilkår.ErDominantForOppholdsbeskrivelse;
                        }
                    }

                    #endregion

                    #region 2 Ekskluder episodene som er psykisk helsevern og tverrfaglig spesilalisert rusbehandling (TSB)

                    if (episode.Resultat.ErPHVEllerTSB)
                    {
                        var episodeseleksjonVilkår = episodeseleksjonVilkårListe.FirstOrDefault(p => p.VilkårNr == VilkårNrForErPHVEllerTSB);
                        if (episodeseleksjonVilkår != null)
                        {
                            episode.Resultat.ErGyldigForOppholdskonstruksjon &= episodeseleksjonVilkår.ErGyldigForOppholdskonstruksjon;
                            episode.Resultat.ErDominantForOppholdsbeskrivelse &= episodeseleksjonVilkår.ErDominantForOppholdsbeskrivelse;
                        }
                    }

                    #endregion

                    #region 3 Ekskluder episodene som er indirekte helsehjelp

                    if (episode.Resultat.ErIndirekteHelsehjelp)
                    {
                        var episodeseleksjonVilkår = episodeseleksjonVilkårListe.FirstOrDefault(p => p.VilkårNr == VilkårNrForErIndirekteHelsehjelp);
                        if (episodeseleksjonVilkår != null)
                        {
                            episode.Resultat.ErGyldigForOppholdskonstruksjon &= episodeseleksjonVilkår.ErGyldigForOppholdskonstruksjon;
                            episode.Resultat.ErDominantForOppholdsbeskrivelse &= episodeseleksjonVilkår.ErDominantForOppholdsbeskrivelse;
                        }
                    }

                    #endregion

                    #region 4 Ekskluder episodene som er utført av avdelinger som ikke er godkjent for ISF og tilleggspoeng

                    // Applies only when the approval flag is false.
                    if (episode.Resultat.ErUtførtAvISFGodkjentAvdeling == false)
                    {
                        var episodeseleksjonVilkår = episodeseleksjonVilkårListe.FirstOrDefault(p => p.VilkårNr == VilkårNrForEpisodeUtførtAvAvdelingGodkjentForISF);
                        if (episodeseleksjonVilkår != null)
                        {
                            episode.Resultat.ErGyldigForOppholdskonstruksjon &= episodeseleksjonVilkår.ErGyldigForOppholdskonstruksjon;
                            episode.Resultat.ErDominantForOppholdsbeskrivelse &= episodeseleksjonVilkår.ErDominantForOppholdsbeskrivelse;
                        }
                    }

                    #endregion

                    #region 5 Ekskluder episoder som er døde ved innleggelse

                    // Each condition is checked on its own. An episode matching several conditions
                    // gets the AND of all their entries, so one clearing entry is enough.
                    if (episode.Resultat.ErDødVedAnkomst)
                    {
                        var episodeseleksjonVilkår = episodeseleksjonVilkårListe.FirstOrDefault(p => p.VilkårNr == VilkårNrForErDødVedAnkomst);
                        if (episodeseleksjonVilkår != null)
                        {
                            episode.Resultat.ErGyldigForOppholdskonstruksjon &= episodeseleksjonVilkår.ErGyldigForOppholdskonstruksjon;
                            episode.Resultat.ErDominantForOppholdsbeskrivelse &= episodeseleksjonVilkår.ErDominantForOppholdsbeskrivelse;
                        }
                    }

                    #endregion

                    #region 6 Ekskluder episoder som er normal somatisk episoder  (tilsvarer psykisk helsevern=false og TBS=false, legger til et filter i SQL-spørringene)

                    // Conditions 2 and 6 split episodes by the same boolean flag, so each episode
                    // meets exactly one of them.
                    if (episode.Resultat.ErPHVEllerTSB == false)
                    {
                        var episodeseleksjonVilkår = episodeseleksjonVilkårListe.FirstOrDefault(p => p.VilkårNr == VilkårNrErIkkePHVEllerTSB);
                        if (episodeseleksjonVilkår != null)
                        {
                            episode.Resultat.ErGyldigForOppholdskonstruksjon &= episodeseleksjonVilkår.ErGyldigForOppholdskonstruksjon;
                            episode.Resultat.ErDominantForOppholdsbeskrivelse &= episodeseleksjonVilkår.ErDominantForOppholdsbeskrivelse;
                        }
                    }

                    #endregion

                    #region 7 Gjelder DRG psykiatri: Episoder som ligger i et avdelingsopphold innenfor PHV og som ikke er en kontakt (og dermed heller ikke døgnkontakt) eller en av DRGene som alltid danner opphold

                    // This is a subset of condition 2: the episode must also be a department stay
                    // as set by Episodespesialisering. Such an episode can be cleared by both
                    // entries.
                    if (episode.Resultat.ErPHVEllerTSB && episode.Resultat.Spesialisering == EpisodeSpesialisering.Avdelingsopphold)
                    {
                        var episodeseleksjonVilkår = episodeseleksjonVilkårListe.FirstOrDefault(p => p.VilkårNr == VilkårNrAvdelingsOppholdErPHVEllerTSB);
                        if (episodeseleksjonVilkår != null)
                        {
                            episode.Resultat.ErGyldigForOppholdskonstruksjon &= episodeseleksjonVilkår.ErGyldigForOppholdskonstruksjon;
                            episode.Resultat.ErDominantForOppholdsbeskrivelse &= episodeseleksjonVilkår.ErDominantForOppholdsbeskrivelse;
                        }
                    }

                    #endregion
                }

                #region Ekskluder episoder som ikke er reelle pasientkontakter

                // This step runs whether or not the list is empty, and clears both flags outright,
                // overriding anything the conditions left true.
                if (episode.Resultat.ErIkkeReellPasientkontakt)
                {
                    episode.Resultat.ErGyldigForOppholdskonstruksjon = false;
                    episode.Resultat.ErDominantForOppholdsbeskrivelse = false;
                }


                #endregion

                #region Unntak episoder hvor valgt DRG-kode skal alltid føre til dannelse av et opphold

                // Exceptions are picked by an exact match on the Unntakstype text. Any other
                // spelling in configuration gives an empty list and no exceptions.
                var oppholdsdannendeKoder = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "DRGKoder for Episoder som alltid skal danne Opphold").ToList();

                // The DRG result and its DRG must both exist, otherwise no exception applies.
                // Because this step comes after all exclusions, a matching DRG code restores both
                // flags, even for a non-real patient contact.
                if (episode.Resultat.DRGBeregningResultat != null
                    && episode.Resultat.DRGBeregningResultat.DRG != null
                    && oppholdsdannendeKoder.Any(x => x.Kode == episode.Resultat.DRGBeregningResultat.DRG.DRGKode))
                {
                    episode.Resultat.ErGyldigForOppholdskonstruksjon = true;
                    episode.Resultat.ErDominantForOppholdsbeskrivelse = true;
                }

                #endregion

                // An episode cannot dominate the description unless it is also valid for
                // construction. For example, gyldig false and dominant true end as both false.
                episode.Resultat.ErDominantForOppholdsbeskrivelse &= episode.Resultat.ErGyldigForOppholdskonstruksjon;
            }
        }

        #endregion
    }
}

/*
 * Marks each episode as usable for building stays and as able to dominate the stay description,
 * starting both flags true and only ever clearing them. Conditions from the user configuration are
 * keyed by number. Each condition that fits the episode's own result flags looks up its entry and
 * ANDs that entry's two flags into the episode. Episodes without real patient contact are then
 * cleared outright, and a last step makes dominance require validity. Episodes are changed in
 * place.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using SYLAVEL.Model;
using static SYLAVEL.Model.Enums;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Logg;

namespace SYLAVEL.Regler
{
    public class Episodeseleksjon_2021 : RegelBase, IRegelOpphold
    {
        /// <summary>
        /// These numbers are matched against VilkårNr in the configured condition list. Each is
        /// looked up separately, so a configuration entry applies only under the one case below
        /// that uses its number.
        /// </summary>
        private const int VilkårNrForErSærfinansiert = 1;
        private const int VilkårNrForErPHVEllerTSB = 2;
        private const int VilkårNrForErIndirekteHelsehjelp = 3;
        private const int VilkårNrForEpisodeUtførtAvAvdelingGodkjentForISF = 4;
        private const int VilkårNrForErDødVedAnkomst = 5;
        private const int VilkårNrErIkkePHVEllerTSB = 6;
        private const int VilkårNrAvdelingsOppholdErPHVEllerTSB = 7;

        public Guid Id { get { return new Guid("E512839F-4D49-4CD2-AA8D-73CBB17DCEC9"); } }
        public string Beskrivelse { get { return "Regel for seleksjon av episoder for konstruksjon og beskrivelse av opphold "; } }
        public DateTime GyldigFraDato { get { return new DateTime(2021, 01, 01); } }
        public DateTime GyldigTilDato { get { return new DateTime(2022, 12, 31); } }

        public Episodeseleksjon_2021() { }

        public Episodeseleksjon_2021(int sekvensNummer) : base(sekvensNummer) { }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            var vilkår = konfigurasjon.Brukerkonfigurasjon.EpisodeseleksjonVilkårListe;
            // Exceptions are picked by an exact match on the Unntakstype text. DRG codes in this
            // list keep condition 3 from applying to an episode.
            var alltidISFKoder = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "DRGKoder for Episoder som alltid skal danne Opphold").ToList();

            foreach (Episode episode in episoder)
            {
                // Both flags are reset for every episode on each run, so earlier results never
                // carry over. The checks below can only turn them false.
                episode.Resultat.ErGyldigForOppholdskonstruksjon = true;
                episode.Resultat.ErDominantForOppholdsbeskrivelse = true;

                // With an empty condition list no configured check runs, and only the
                // patient-contact and dominance steps further down change the flags.
                if (vilkår.Count > 0)
                {
                    // Each block follows the same pattern: if the case fits, take the first entry
                    // with the matching number, ignoring later duplicates, and leave the flags
                    // unchanged if there is none. Because flags are ANDed, several fitting cases
                    // combine. For example, a special-financed PHV/TSB episode with entry 1 (valid
                    // true, dominant false) and entry 2 (valid false, dominant true) ends with
                    // valid false and dominant false.
                    if (episode.Resultat.ErSærfinansiert)
                    {
                        var vilkårErSaerfinaniert = vilkår.FirstOrDefault(p => p.VilkårNr == VilkårNrForErSærfinansiert);
                        if (vilkårErSaerfinaniert != null)
                        {
                            episode.Resultat.ErGyldigForOppholdskonstruksjon = episode.Resultat.ErGyldigForOppholdskonstruksjon && vilkårErSaerfinaniert.ErGyldigForOppholdskonstruksjon;
                            episode.Resultat.ErDominantForOppholdsbeskrivelse = episode.Resultat.ErDominantForOppholdsbeskrivelse && vilkårErSaerfinaniert.ErDominantForOppholdsbeskrivelse;
                        }
                    }
                    if (episode.Resultat.ErPHVEllerTSB)
                    {
                        var vilkårErPHVEllerTSB = vilkår.FirstOrDefault(p => p.VilkårNr == VilkårNrForErPHVEllerTSB);
                        if (vilkårErPHVEllerTSB != null)
                        {
                            episode.Resultat.ErGyldigForOppholdskonstruksjon = episode.Resultat.ErGyldigForOppholdskonstruksjon && vilkårErPHVEllerTSB.ErGyldigForOppholdskonstruksjon;
                            episode.Resultat.ErDominantForOppholdsbeskrivelse = episode.Resultat.ErDominantForOppholdsbeskrivelse && vilkårErPHVEllerTSB.ErDominantForOppholdsbeskrivelse;
                        }
                    }
                    // Condition 3 needs a computed DRG. An episode without a DRG result, or whose
                    // DRG code is in the always-stay exception list, is not affected by it.
                    if (episode.Resultat.ErIndirekteHelsehjelp == true
                        && episode.Resultat.DRGBeregningResultat != null
                        && episode.Resultat.DRGBeregningResultat.DRG != null
                        && !alltidISFKoder.Any(x => x.Kode == episode.Resultat.DRGBeregningResultat.DRG.DRGKode))
                    {
                        var vilkårErIndirekteHelsehjelp = vilkår.FirstOrDefault(p => p.VilkårNr == VilkårNrForErIndirekteHelsehjelp);
                        if (vilkårErIndirekteHelsehjelp != null)
                        {
                            episode.Resultat.ErGyldigForOppholdskonstruksjon = episode.Resultat.ErGyldigForOppholdskonstruksjon && vilkårErIndirekteHelsehjelp.ErGyldigForOppholdskonstruksjon;
                            episode.Resultat.ErDominantForOppholdsbeskrivelse = episode.Resultat.ErDominantForOppholdsbeskrivelse && vilkårErIndirekteHelsehjelp.ErDominantForOppholdsbeskrivelse;
                        }
                    }
                    // Only an explicit false triggers condition 4. An episode done by an
                    // ISF-approved department skips this entry entirely.
                    if (episode.Resultat.ErUtførtAvISFGodkjentAvdeling == false)
                    {
                        var vilkårSjekkErUtførtAvISFGodkjentAvdeling = vilkår.FirstOrDefault(p => p.VilkårNr == VilkårNrForEpisodeUtførtAvAvdelingGodkjentForISF);
                        if (vilkårSjekkErUtførtAvISFGodkjentAvdeling != null)
                        {
                            episode.Resultat.ErGyldigForOppholdskonstruksjon = episode.Resultat.ErGyldigForOppholdskonstruksjon && vilkårSjekkErUtførtAvISFGodkjentAvdeling.ErGyldigForOppholdskonstruksjon;
                            episode.Resultat.ErDominantForOppholdsbeskrivelse = episode.Resultat.ErDominantForOppholdsbeskrivelse && vilkårSjekkErUtførtAvISFGodkjentAvdeling.ErDominantForOppholdsbeskrivelse;
                        }
                    }
                    if (episode.Resultat.ErDødVedAnkomst == true)
                    {
                        var vilkårErDødVedAnkomst = vilkår.FirstOrDefault(p => p.VilkårNr == VilkårNrForErDødVedAnkomst);
                        if (vilkårErDødVedAnkomst != null)
                        {
                            episode.Resultat.ErGyldigForOppholdskonstruksjon = episode.Resultat.ErGyldigForOppholdskonstruksjon && vilkårErDødVedAnkomst.ErGyldigForOppholdskonstruksjon;
                            episode.Resultat.ErDominantForOppholdsbeskrivelse = episode.Resultat.ErDominantForOppholdsbeskrivelse && vilkårErDødVedAnkomst.ErDominantForOppholdsbeskrivelse;
                        }
                    }
                    // Conditions 2 and 6 are exclusive: every episode falls under exactly one of
                    // them, depending on ErPHVEllerTSB.
                    if (episode.Resultat.ErPHVEllerTSB == false)
                    {
                        var vilkårErIkkePHVEllerTSB = vilkår.FirstOrDefault(p => p.VilkårNr == VilkårNrErIkkePHVEllerTSB);
                        if (vilkårErIkkePHVEllerTSB != null)
                        {
                            episode.Resultat.ErGyldigForOppholdskonstruksjon = episode.Resultat.ErGyldigForOppholdskonstruksjon && vilkårErIkkePHVEllerTSB.ErGyldigForOppholdskonstruksjon;
                            episode.Resultat.ErDominantForOppholdsbeskrivelse = episode.Resultat.ErDominantForOppholdsbeskrivelse && vilkårErIkkePHVEllerTSB.ErDominantForOppholdsbeskrivelse;
                        }
                    }
                    // Condition 7 is a narrower case of condition 2, so a PHV/TSB department-stay
                    // episode can be cleared by either entry.
                    if (episode.Resultat.ErPHVEllerTSB && episode.Resultat.Spesialisering == EpisodeSpesialisering.Avdelingsopphold)
                    {
                        var vilkårIkkePolikliniskKirurgi = vilkår.FirstOrDefault(p => p.VilkårNr == VilkårNrAvdelingsOppholdErPHVEllerTSB);
                        if (vilkårIkkePolikliniskKirurgi != null)
                        {
                            episode.Resultat.ErGyldigForOppholdskonstruksjon = episode.Resultat.ErGyldigForOppholdskonstruksjon && vilkårIkkePolikliniskKirurgi.ErGyldigForOppholdskonstruksjon;
                            episode.Resultat.ErDominantForOppholdsbeskrivelse = episode.Resultat.ErDominantForOppholdsbeskrivelse && vilkårIkkePolikliniskKirurgi.ErDominantForOppholdsbeskrivelse;
                        }
                    }
                }

                // This check sits outside the condition-list block. It applies even when no
                // conditions are configured and overrides anything the entries allowed.
                if (episode.Resultat.ErIkkeReellPasientkontakt)
                {
                    episode.Resultat.ErGyldigForOppholdskonstruksjon = false;
                    episode.Resultat.ErDominantForOppholdsbeskrivelse = false;
                }

                // Keeps the rule that an episode can be dominant only if it is valid for stay
                // construction. An entry that clears validity but leaves dominance true still ends
                // with both false.
                episode.Resultat.ErDominantForOppholdsbeskrivelse = episode.Resultat.ErDominantForOppholdsbeskrivelse && episode.Resultat.ErGyldigForOppholdskonstruksjon;
            }
        }

    }
}

/*
 * Sets each stay's grouping duration by trying the cases in a fixed order, so the first matching
 * branch wins. Stay length is truncated to five decimals and compared with 5/24 of a day truncated
 * the same way (0.20833). This keeps a stay of exactly 5 hours from falling below the threshold
 * through rounding. Only episodes flagged valid for stay description are used. The episode
 * duration rule must run before this one.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using static SYLAVEL.Model.Enums;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable CS1591

namespace SYLAVEL.Regler
{
    public class OppholdDRGGrupperingVarighet : RegelBase, IRegelOpphold
    {
        public override Guid Id
        {
            get { return new Guid("7E415A68-6787-4746-BF67-F79D4ECA42B4"); }
        }

        public override string Beskrivelse
        {
            get { return "Regel for beregning av oppholdets varighet for DRG-grupperingsformål"; }
        }

        public override DateTime GyldigFraDato
        {
            get { return new DateTime(2014, 1, 1); }
        }

        public override DateTime GyldigTilDato
        {
            get { return new DateTime(2017, 12, 31); }
        }

        public OppholdDRGGrupperingVarighet()
        {
        }

        public OppholdDRGGrupperingVarighet(int sekvensNummer)
           : base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var opphold in oppholdsListe)
            {
                decimal? losForPoeng5dTruncert = null; //Truncate 5 desimaler
                // For example, 0.2083333 becomes 0.20833, which counts as 5 hours. A null length
                // stays null, and every later comparison with it is false.
                if (opphold.LOS24TimersperioderForPoengberegning != null) losForPoeng5dTruncert = Math.Truncate((decimal)(opphold.LOS24TimersperioderForPoengberegning * 100000)) / 100000;

                var alleGyldigeEpisoderForOpphold = opphold.Episoder.Where(p => p.Resultat.ErGyldigForOppholdsbeskrivelse).ToList();
                //Sjekk om minst en av episodene er psyk
                var minstEnEpisodeErPsyk = alleGyldigeEpisoderForOpphold.Any(e => e.Resultat.Spesialisering == EpisodeSpesialisering.Avdelingsopphold);

                // A single valid episode passes its own duration through, even when that duration
                // is null.
                if (alleGyldigeEpisoderForOpphold.Count == 1)
                {
                    opphold.DRGGrupperingVarighet = (alleGyldigeEpisoderForOpphold.First()).Resultat.DRGGrupperingVarighet;
                }
                else if (opphold.LOSDøgnskillerForPoengberegning == null)
                {
                    opphold.DRGGrupperingVarighet = null;
                }
                else if (opphold.AntallAvdelingsopphold == 0 && opphold.AntallKontakter > 1)
                {
                    opphold.DRGGrupperingVarighet = 0;
                }
                //Hvis minst en episode er psyk og LOS er minst 5 timer, er varigheten 1
                else if (opphold.LOSDøgnskillerForPoengberegning == 0 && minstEnEpisodeErPsyk && losForPoeng5dTruncert >= Math.Truncate(5M / 24M * 100000) / 100000)
                {
                    opphold.DRGGrupperingVarighet = 1;
                }
                // Når antall skillelinjer er 0, er LOS = største LOS av alle episoder
                else if (opphold.LOSDøgnskillerForPoengberegning == 0)
                {
                    // Max over nullable ints ignores nulls, and it returns null when every value
                    // is null or there are no valid episodes. The Where repeats the filter already
                    // applied above.
                    opphold.DRGGrupperingVarighet =
                       (alleGyldigeEpisoderForOpphold
                          .Where(p => p.Resultat.ErGyldigForOppholdsbeskrivelse == true)
                          .Select(p => p.Resultat.DRGGrupperingVarighet)
                       ).Max();
                }
                // Når antall skillelinjer er 1 og LOS < 5 timer, LOS = 0
                else if (opphold.LOSDøgnskillerForPoengberegning == 1 && losForPoeng5dTruncert < Math.Truncate(5M / 24M * 100000) / 100000)
                {
                    opphold.DRGGrupperingVarighet = 0;
                }
                else
                {
                    // Ellers er LOS = antall skillelinjer + 1
                    opphold.DRGGrupperingVarighet = opphold.LOSDøgnskillerForPoengberegning + 1;
                }
            }
        }
    }
}

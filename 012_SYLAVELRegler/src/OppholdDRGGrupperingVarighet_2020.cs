using SYLAVEL.Logg;
using SYLAVEL.Model;
using static SYLAVEL.Model.Enums;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Regel for utregning av oppholdets lengde for DRG-grupperingsformål
    /// </summary>
    public class OppholdDRGGrupperingVarighet_2020 : RegelBase, IRegelOpphold
    {
        public Guid Id { get { return new Guid("3798A727-FFD4-44A7-A702-CD29DAC199B1"); } }
        public DateTime GyldigFraDato { get { return new DateTime(2020, 1, 1); } }
        public DateTime GyldigTilDato { get { return new DateTime(2099, 12, 31); } }

        public string Beskrivelse { get { return "Regel for beregning av oppholdets varighet for DRG-grupperingsformål"; } }

        /// <summary>
        /// Konstuktør som kun kaller base()
        /// </summary>
        public OppholdDRGGrupperingVarighet_2020() : base()
        {
        }

        /// <summary>
        /// Konsturktør som overfører sekvensnummer til base-klasse
        /// </summary>
        /// <param name="sekvensNummer"></param>
        public OppholdDRGGrupperingVarighet_2020(int sekvensNummer) : base(sekvensNummer)
        {
        }

        /// <summary>
        /// Regelutførelsen for DRG-grupperingsvarighet 
        /// </summary>
        /// <param name="episoder"></param>
        /// <param name="oppholdsListe"></param>
        /// <param name="konfigurasjon"></param>
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // A single accepted episode passes its own duration through; otherwise the duration is
            // derived from the stay's day boundaries and length.
            foreach (Opphold opphold in oppholdsListe)
            {
                //Dersom vi har en ny runde, resette alle relevante nullverdier
                decimal? TimeIntervalDecimals = null;

                if (opphold.LOS24TimersperioderForPoengberegning != null)
                {
                    // Truncated to five decimals so the comparison with the five-hour threshold
                    // uses the same precision; for example, 0.2083333 becomes 0.20833.
                    TimeIntervalDecimals = Math.Truncate((decimal)(opphold.LOS24TimersperioderForPoengberegning) * 100000) / 100000;
                }

                List<Episode> akseptertEpisodeListe = opphold.Episoder.Where(p => p.Resultat.ErGyldigForOppholdsbeskrivelse).ToList();

                // With zero accepted episodes the else branch runs, and All() on an empty list is
                // true, so the result is 0 when day boundaries are present.
                if(akseptertEpisodeListe.Count == 1)
                {
                    opphold.DRGGrupperingVarighet = akseptertEpisodeListe.First().Resultat.DRGGrupperingVarighet;
                }
                else
                {
                    if (opphold.LOSDøgnskillerForPoengberegning == null)
                    {
                        opphold.DRGGrupperingVarighet = null;
                    }
                    //Option 4: Dersom oppholdet kun består av en eller flere episoder som er poliklinikk så settes DRGGrupperingsvarighet = 0
                    else if (akseptertEpisodeListe.All(x => x.Resultat.Spesialisering == EpisodeSpesialisering.Kontakt))
                    {
                        opphold.DRGGrupperingVarighet = 0;
                    }
                    //Dersom varigheten er under fem timer settes DRGGrupperingVarighet = 1 for PHV eller TSB, ellers 0
                    else if (TimeIntervalDecimals < Math.Truncate(5m / 24 * 100000) / 100000)
                    {
                        if (opphold.FørsteTellendeEpisode.Resultat.ErPHVEllerTSB)
                        {
                            opphold.DRGGrupperingVarighet = 1;
                        }
                        else
                        {
                            opphold.DRGGrupperingVarighet = 0;
                        }
                    }
                    //Ellers settes varigheten til antall døgnskiller + 1
                    else
                    {
                        // Example: two day boundaries give a duration of 3.
                        opphold.DRGGrupperingVarighet = opphold.LOSDøgnskillerForPoengberegning + 1;
                    }
                }
            }
        }
    }
}

using SYLAVEL.Logg;
using SYLAVEL.Model;
using static SYLAVEL.Model.Enums;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Regel for utregning av episodens lengde for DRG-grupperingsformål
    /// </summary>
    public class EpisodeDRGGrupperingVarighet_2020 : RegelBase, IRegelOpphold
    {
        public Guid Id { get { return new Guid("953404D0-0AF1-4315-B636-368F59B887E0"); } }
        public DateTime GyldigFraDato { get { return new DateTime(2020, 1, 1); } }
        public DateTime GyldigTilDato { get { return new DateTime(2099, 12, 31); } }

        public string Beskrivelse { get { return "Regel for beregning av episodens varighet for DRG-grupperingsformål"; } }

        /// <summary>
        /// Konstuktør som kun kaller base()
        /// </summary>
        public EpisodeDRGGrupperingVarighet_2020() : base()
        {
        }

        /// <summary>
        /// Konsturktør som overfører sekvensnummer til base-klasse
        /// </summary>
        /// <param name="sekvensNummer"></param>
        public EpisodeDRGGrupperingVarighet_2020(int sekvensNummer) : base(sekvensNummer)
        {
        }

        /// <summary>
        /// Regelutførelsen for beregning av episodens varighet for DRG-grupperingsformål.
        /// </summary>
        /// <param name="episoder"></param>
        /// <param name="oppholdsListe"></param>
        /// <param name="konfigurasjon"></param>
        /// <param name="logger"></param>
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // Sets DRG grouping duration per episode; episodes without an end time, or ending
            // before they start, keep null.
            foreach (Episode e in episoder)
            {
                //Dersom vi har en ny runde, resette alle relevante nullverdier
                e.Resultat.DRGGrupperingVarighet = null;

                //direkte hopp til neste episode om vi har funnet tegn på at episoden er teknisk feil
                if (!e.UtDatoTid.HasValue || e.InnDatoTid > e.UtDatoTid.GetValueOrDefault())
                {
                    continue;
                }

                // Episodes that are neither outpatient nor inpatient also keep null.
                if (e.Resultat.Spesialisering == EpisodeSpesialisering.Kontakt)
                {
                    e.Resultat.DRGGrupperingVarighet = 0;
                }
                else if(e.Resultat.Spesialisering == EpisodeSpesialisering.Avdelingsopphold)
                {
                    TimeSpan? TimeLength = e.UtDatoTid - e.InnDatoTid;

                    // Example: in 08:00, out 12:30 is 4.5 hours, giving 1 for PHV or TSB and 0
                    // otherwise.
                    if (0 <= TimeLength.Value.TotalHours && TimeLength.Value.TotalHours < 5)
                    {
                        if (e.Resultat.ErPHVEllerTSB)
                        {
                            e.Resultat.DRGGrupperingVarighet = 1;
                        }
                        else
                        {
                            e.Resultat.DRGGrupperingVarighet = 0;
                        }
                    }
                    else
                    {
                        // Counts calendar days, including both ends: in 22:00 on the 1st and out
                        // 06:00 on the 3rd gives 3.
                        e.Resultat.DRGGrupperingVarighet = (e.UtDatoTid.Value.Date - e.InnDatoTid.Date).Days + 1;
                    }
                }
            }
        }
    }
}

/*
 * Sets each episode's DRG grouping duration in whole days from its in and out times and its
 * specialisation, replacing any earlier value. The value is first reset to null, so an open
 * episode, one with reversed times, or one that is neither a contact nor a department stay ends
 * with null. A contact gets 0, a department stay under five hours gets 1 or 0 depending on the
 * PHV/TSB flag and urgency, and a longer one counts the calendar dates it touches. It reads
 * Resultat.Spesialisering and Resultat.ErPHVEllerTSB, so the rules that set them must run first.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using static SYLAVEL.Model.Enums;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Regel for beregning av episodens varighet for DRG-grupperingsformål
    /// </summary>
    public class EpisodeDRGGrupperingVarighet_2018 : RegelBase, IRegelOpphold
    {
        #region IRegelOpphold Members

        public Guid Id
        {
            get
            {
                return new Guid("729CBE68-0355-45BE-9064-7A45FC3489B2");
            }
        }

        public string Beskrivelse
        {
            get
            {
                return "Regel for beregning av episodens varighet for DRG-grupperingsformål";
            }
        }

        public DateTime GyldigFraDato
        {
            get
            {
                return new DateTime(2018, 1, 1);
            }
        }

        public DateTime GyldigTilDato
        {
            get
            {
                return new DateTime(2019, 12, 31);
            }
        }

        #endregion

        #region Konstruktører

        public EpisodeDRGGrupperingVarighet_2018() : base()
        {
        }

        public EpisodeDRGGrupperingVarighet_2018(int sekvensNummer) : base(sekvensNummer)
        {
        }

        #endregion

        #region Member methods

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var episode in episoder)
            {
                // Reset first so a value from an earlier run never survives for an episode that
                // fails the checks below.
                episode.Resultat.DRGGrupperingVarighet = null;

                //Hvis episoden ikke har UtDatoTid er episoden ikke avsluttet og DRGGrupperingVarighet beregnes ikke
                //Beregning av DRGGrupperingVarighet er heller ikke aktuelt hvis det pga datofeil er høyere InnDatoTid enn UtDatoTid
                if (episode.UtDatoTid.HasValue && episode.InnDatoTid <= episode.UtDatoTid.Value)
                {
                    if (episode.Resultat.Spesialisering == EpisodeSpesialisering.Kontakt) //DAG
                    {
                        episode.Resultat.DRGGrupperingVarighet = 0;
                    }
                    else if (episode.Resultat.Spesialisering == EpisodeSpesialisering.Avdelingsopphold) //DØGN
                    {
                        TimeSpan? varighet = episode.UtDatoTid.Value - episode.InnDatoTid;
                        // Example: in at 08:00 and out at 12:59 the same day gives about 4.98
                        // hours, which is under the five-hour limit.
                        if (varighet.Value.TotalHours >= 0 && varighet.Value.TotalHours < 5)
                        {
                            if (episode.Resultat.ErPHVEllerTSB || episode.InnmåteHastegrad == 1)
                            {
                                episode.Resultat.DRGGrupperingVarighet = 1;
                            }
                            else
                            {
                                episode.Resultat.DRGGrupperingVarighet = 0;
                            }
                        }
                        else
                        {
                            // Counts calendar dates touched, not 24-hour periods. In at 23:00 and
                            // out at 04:30 the next day is 5.5 hours, past the limit, and gives 1
                            // + 1 = 2. In at 22:00 on day 1 and out at 10:00 on day 3 gives 2 + 1
                            // = 3.
                            episode.Resultat.DRGGrupperingVarighet = (episode.UtDatoTid.Value.Date - episode.InnDatoTid.Date).Days + 1;
                        }
                    }
                }
            }
        }
        #endregion
    }
}

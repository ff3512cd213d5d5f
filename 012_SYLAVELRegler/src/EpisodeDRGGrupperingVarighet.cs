/*
 * Sets each episode's grouping duration from its start and end times, resetting it to null first.
 * Only episodes that have an end time not before the start are given a value. Contacts always get
 * 0. Department stays under 5 hours get 0, and longer ones get the number of calendar days
 * touched. Any other specialisation stays null, so episode grouping will skip it.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using static SYLAVEL.Model.Enums;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;

#pragma warning disable CS1591

namespace SYLAVEL.Regler
{
    public class EpisodeDRGGrupperingVarighet : RegelBase, IRegelOpphold
    {
        public override Guid Id
        {
            get { return new Guid("323640E0-8683-4F92-BB59-135C855838DC"); }
        }

        public override string Beskrivelse
        {
            get { return "Regel for beregning av episodens varighet for DRG-grupperingsformål"; }
        }

        public override DateTime GyldigFraDato
        {
            get { return new DateTime(2014, 1, 1); }
        }

        public override DateTime GyldigTilDato
        {
            get { return new DateTime(2017, 12, 31); }
        }

        public EpisodeDRGGrupperingVarighet()
        {
        }

        public EpisodeDRGGrupperingVarighet(int sekvensNummer)
           : base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var episode in episoder)
            {
                episode.Resultat.DRGGrupperingVarighet = null;
                if (episode.UtDatoTid != null && (episode.InnDatoTid <= episode.UtDatoTid))
                {
                    if (episode.Resultat.Spesialisering == EpisodeSpesialisering.Kontakt)
                    {
                        episode.Resultat.DRGGrupperingVarighet = 0;
                    }
                    else if (episode.Resultat.Spesialisering == EpisodeSpesialisering.Avdelingsopphold)
                    {
                        // Nullable arithmetic, but the end time was already checked as non-null,
                        // so the hour count is always present here.
                        var episodevarighetITimer = (episode.UtDatoTid - episode.InnDatoTid)?.TotalHours;

                        if (episodevarighetITimer >= 0 && episodevarighetITimer < 5)
                        {
                            episode.Resultat.DRGGrupperingVarighet = 0;
                        }
                        else
                        {
                            // Counts calendar dates, not elapsed time. For example, in at 22:00
                            // and out at 04:00 the next day is 6 hours, so 1 + 1 = 2. In Monday
                            // 10:00 and out Wednesday 09:00 gives 2 + 1 = 3.
                            episode.Resultat.DRGGrupperingVarighet = ((int)(((DateTime)episode.UtDatoTid).Date - (episode.InnDatoTid).Date).TotalDays + 1);
                        }
                    }
                }
            }
        }
    }
}

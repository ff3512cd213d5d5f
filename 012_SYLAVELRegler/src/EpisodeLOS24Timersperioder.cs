/*
 * Computes each episode's length of stay as a fractional count of 24-hour periods from InnDatoTid
 * to UtDatoTid.
 */
using System;
using System.Collections.Generic;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public class EpisodeLOS24Timersperioder : RegelBase, IRegelOpphold
    {
        #region IRegelOpphold Members

        public Guid Id { get { return new Guid("CFBFD372-66FE-4F18-B77B-5F721FBF5492"); } }
        public string Beskrivelse { get { return "Regel for beregning av episodens varighet målt i 24-timers perioder"; } }
        public DateTime GyldigFraDato { get { return new DateTime(2014, 1, 1); } }
        public DateTime GyldigTilDato { get { return new DateTime(2099, 12, 31); } }

        public EpisodeLOS24Timersperioder() { }

        public EpisodeLOS24Timersperioder(int sekvensNummer) : base(sekvensNummer)
        {
        }
        #endregion

        #region IRegelOpphold Members

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var episode in episoder)
            {
                // Cleared first, so an episode with no discharge time, or one that ends before it
                // starts, keeps null rather than a stale value.
                episode.Resultat.LOS24Timersperioder = null;

                if (episode.UtDatoTid != null && episode.UtDatoTid >= episode.InnDatoTid)
                {
                    // Total seconds are divided by the 86400 seconds in a day and cast to decimal.
                    // For example, 08:00 in to 20:00 the next day is 36 hours, which gives 1.5.
                    episode.Resultat.LOS24Timersperioder = (decimal) (((DateTime) episode.UtDatoTid - episode.InnDatoTid).TotalSeconds/86400.0);
                }
            }
        }
        #endregion
    }
}

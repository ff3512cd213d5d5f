/*
 * Counts each episode's length of stay in calendar terms: døgnskiller is the number of midnights
 * crossed, and dager is that number plus one.
 */
using System;
using System.Collections.Generic;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public class EpisodeLOSDagerOgDøgnskiller : RegelBase, IRegelOpphold
    {
        #region IRegelOpphold Members

        public Guid Id { get { return new Guid("2D380BB9-1055-47A2-8A02-57DECC4BE34A"); } }
        public string Beskrivelse { get { return "Regel for beregning av episodens varighet målt i døgnskiller"; } }
        public DateTime GyldigFraDato { get { return new DateTime(2014, 1, 1); } }
        public DateTime GyldigTilDato { get { return new DateTime(2099, 12, 31); } }

        public EpisodeLOSDagerOgDøgnskiller() { }

        public EpisodeLOSDagerOgDøgnskiller(int sekvensNummer) : base(sekvensNummer)
        {
        }
        #endregion

        #region IRegelOpphold Members

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var episode in episoder)
            {
                // Both values are reset, so an episode without a valid discharge time ends with
                // nulls.
                episode.Resultat.LOSDøgnskiller = null;
                episode.Resultat.LOSDager = null;

                if (episode.UtDatoTid != null && episode.InnDatoTid <= episode.UtDatoTid)
                {
                    // Times of day are dropped before subtracting. For example, 23:50 in and 00:10
                    // out the next day give 1 døgnskille and 2 dager, while in and out on the same
                    // date give 0 and 1.
                    var døgnskiller = (((DateTime) episode.UtDatoTid).Date - episode.InnDatoTid.Date).Days;

                    if (døgnskiller >= 0)
                    {
                        episode.Resultat.LOSDøgnskiller = døgnskiller;
                        episode.Resultat.LOSDager = (døgnskiller + 1);
                    }
                }
            }
        }
        #endregion
    }
}

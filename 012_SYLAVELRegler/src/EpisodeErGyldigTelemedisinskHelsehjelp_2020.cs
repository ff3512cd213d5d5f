using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Evaluer en episodes egnethet for telemedisinsk behandling
    /// </summary>
    public class EpisodeErGyldigTelemedisinskHelsehjelp_2020 : RegelBase, IRegelOpphold
    {
        public Guid Id { get { return new Guid("17A073F7-A645-4DE0-BD73-042BE7F4602E"); } }
        public DateTime GyldigFraDato { get { return new DateTime(2020, 1, 1); } }
        public DateTime GyldigTilDato { get { return new DateTime(2020, 12, 31); } }

        public string Beskrivelse { get { return "Regel for å evaluere om en episode representerer gyldig telemedisinsk helsehjelp"; } }

        /// <summary>
        /// Konstuktør som kun kaller base()
        /// </summary>
        public EpisodeErGyldigTelemedisinskHelsehjelp_2020() : base()
        {
        }

        /// <summary>
        /// Konsturktør som overfører sekvensnummer til base-klasse
        /// </summary>
        /// <param name="sekvensNummer"></param>
        public EpisodeErGyldigTelemedisinskHelsehjelp_2020(int sekvensNummer) : base(sekvensNummer)
        {
        }

        /// <summary>
        /// Regelutførelsen for å sette om en episode tilfredstiller kravet om gyldig telemedisinsk helsehjelp
        /// </summary>
        /// <param name="episoder"></param>
        /// <param name="oppholdsListe"></param>
        /// <param name="konfigurasjon"></param>
        /// <param name="logger"></param>
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // An episode counts as telemedicine only when the activity location is 3 or 6 and the
            // indirect activity is 11 or 13; all other episodes are set to false.
            foreach (Episode e in episoder)
            {
                //Dersom vi har en ny runde, resette alle relevante nullverdier
                e.Resultat.ErGyldigTelemedisinskHelsehjelp = false;

                if (e.Kontakt != null)
                {
                    //Kontakt med personell (2) og akitivst bistarnd (5) skal ikke telle som telemedisinsk helsehjelp
                    if (e.Kontakt.Aktivitetssted == 3 || e.Kontakt.Aktivitetssted == 6)
                    {
                        // A missing indirect activity never qualifies, even at location 3 or 6.
                        if (e.Kontakt.IndirekteAktivitet.HasValue)
                        {
                            if (e.Kontakt.IndirekteAktivitet.GetValueOrDefault() == 11 || e.Kontakt.IndirekteAktivitet.GetValueOrDefault() == 13)
                            {
                                e.Resultat.ErGyldigTelemedisinskHelsehjelp = true;
                            }
                        }
                    }
                }
            }                      
        }
    }
}

using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Linq;
using System.Collections.Generic;

namespace SYLAVEL.Regler
{
    public class EpisodeErLaboratorietjeneste_2020 : RegelBase, IRegelOpphold
    {
        public Guid Id { get { return new Guid("509C95D3-FE8C-46DF-8F95-5103A22F3EDE"); } }
        public DateTime GyldigFraDato { get { return new DateTime(2020, 1, 1); } }
        public DateTime GyldigTilDato { get { return new DateTime(2099, 12, 31); } }

        public string Beskrivelse { get { return "Regel for evaluering av om en episode hovedsakelig representerer en laboratorietjeneste"; } }

        /// <summary>
        /// Konstuktør som kun kaller base()
        /// </summary>
        public EpisodeErLaboratorietjeneste_2020() : base()
        {
        }

        /// <summary>
        /// Konsturktør som overfører sekvensnummer til base-klasse
        /// </summary>
        /// <param name="sekvensNummer"></param>
        public EpisodeErLaboratorietjeneste_2020(int sekvensNummer) : base(sekvensNummer)
        {
        }

        /// <summary>
        /// Regelutførelsen for å bestemme om en episode hovedsakelig representerer en Laboratorientjeneste
        /// </summary>
        /// <param name="episoder"></param>
        /// <param name="oppholdsListe"></param>
        /// <param name="konfigurasjon"></param>
        /// <param name="logger"></param>
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // Flags an episode as a laboratory service when its main condition carries code Z017;
            // all others are set to false.
            foreach (Episode e in episoder)
            {
                //Dersom vi har en ny runde, resette alle relevante nullverdier
                e.Resultat.ErLaboratorietjeneste = false;

                if (e.Tilstander != null)
                {
                    //basert på hovedtilstand
                    Tilstand hovedTilstand = e.Tilstander.FirstOrDefault(p => p.ErHovedtilstand.HasValue && p.ErHovedtilstand.Value);
                    if (hovedTilstand != null)
                    {
                        if (hovedTilstand.Koder.Any(p => p.Verdi == "Z017"))
                        {
                            e.Resultat.ErLaboratorietjeneste = true;
                        }
                    }
                }
            }
        }
    }
}

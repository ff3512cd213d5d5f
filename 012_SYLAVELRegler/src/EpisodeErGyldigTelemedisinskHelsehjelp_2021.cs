/*
 * Marks each episode as valid telemedical care or not, based only on the type of its contact, and
 * stores the answer in the episode's result for later rules. The configuration, stay list and
 * logger are not used.
 */
using System;
using System.Collections.Generic;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public class EpisodeErGyldigTelemedisinskHelsehjelp_2021 : RegelBase, IRegelOpphold
    {
        public Guid Id => new Guid("1B438A75-DB6B-45C1-B911-76195754015A");
        public string Beskrivelse => "Regel for å evaluere om en episode representerer gyldig telemedisinsk helsehjelp";
        public DateTime GyldigFraDato => new DateTime(2021, 1, 1);
        public DateTime GyldigTilDato => new DateTime(2099, 12, 31);
        public EpisodeErGyldigTelemedisinskHelsehjelp_2021() : base()
        {

        }

        public EpisodeErGyldigTelemedisinskHelsehjelp_2021(int sekvensNummer) : base(sekvensNummer)
        {

        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var e in episoder)
            {
                // Reset first so every episode gets a definite value. An episode without a contact
                // stays false.
                e.Resultat.ErGyldigTelemedisinskHelsehjelp = false;

                if (e.Kontakt != null)
                {          
                    // Contact types 6 and 7 both count. Any other type, such as 5, leaves the flag
                    // false.
                    if (e.Kontakt.Type == 6 ||
                        e.Kontakt.Type == 7)
                    {
                        e.Resultat.ErGyldigTelemedisinskHelsehjelp = true;
                    }

                }
            }


        }
    }
}

/*
 * Decides, for each episode with a result, whether it is not a real patient contact. The flag
 * starts false and becomes true on the first of three checks that matches: fee code 201C on the
 * contact, condition code Z763, or contact type 12. Episodes without a Resultat are skipped and
 * keep whatever value they had.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public class EpisodeErIkkeReellPasientkontakt : RegelBase, IRegelOpphold
    {
        public Guid Id
        {
            get { return new Guid("E5CEE407-020F-4413-97E8-F3033EBE64E7"); }
        }

        public string Beskrivelse
        {
            get
            {
                return
                    "Regel for evaluering av om en Episode representerer ikke-reell pasientkontakt";
            }
        }

        public DateTime GyldigFraDato
        {
            get { return new DateTime(2014, 1, 1); }
        }

        public DateTime GyldigTilDato
        {
            get { return new DateTime(2016, 12, 31); }
        }

        public EpisodeErIkkeReellPasientkontakt()
        {
        }

        /// <summary>
        /// Konstruktør for opprettelse av et regelobjekt med sekvensnummer som primærnøkkel
        /// </summary>
        /// <param name="sekvensNummer">I primærnøkkel</param>
        public EpisodeErIkkeReellPasientkontakt(int sekvensNummer)
            : base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon,
                          ILogger logger)
        {
            foreach (var episode in episoder.Where(episode => episode.Resultat != null))
            {
                // Sjekk om takst 201C er registrert med episoden
                episode.Resultat.ErIkkeReellPasientkontakt = false;

                if (episode.Kontakt != null && episode.Kontakt.Takster != null)
                {
                    // The comparison ignores case. A null Takstnummer does not match.
                    if (episode.Kontakt.Takster.Any(x => x.Takstnummer?.ToUpperInvariant() == "201C"))
                    {
                        episode.Resultat.ErIkkeReellPasientkontakt = true;

                        // Once a check matches, continue skips the remaining checks, since the
                        // flag cannot change further.
                        continue;
                    }
                }

                // Sjekk om tilstand Z763 er registrert med episoden
                if (episode.Tilstander != null)
                {
                    // Tilstander with null Koder are passed over; codes are compared after
                    // upper-casing, so z763 also matches.
                    if (episode.Tilstander.Any(t =>
                                               t.Koder != null &&
                                               t.Koder.Exists(k => k.Verdi.ToUpperInvariant() == "Z763")))
                    {
                        episode.Resultat.ErIkkeReellPasientkontakt = true;

                        continue;
                    }
                }

                // Reached only when neither code matched; the contact type is compared with 12 as
                // it stands.
                if (episode.Kontakt != null && episode.Kontakt.Type == 12)
                {
                    episode.Resultat.ErIkkeReellPasientkontakt = true;
                }
            }
        }
    }
}

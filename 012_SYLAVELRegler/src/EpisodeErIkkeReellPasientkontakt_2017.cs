/*
 * Flags episodes that do not count as a real patient contact. Episodes with no Resultat are
 * skipped and keep whatever flag they had. The rest are reset to false and then set true by the
 * first of four tests that matches: a contact Takstnummer of 201C or 201D, a condition carrying
 * code Z763, contact type 12, or IndirekteAktivitet 21. Every test only ever sets true, so their
 * order affects how much is checked, not the outcome.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Regel for å evaluere om en episode er ikke reell pasientkontakt
    /// </summary>
    public class EpisodeErIkkeReellPasientkontakt_2017 : RegelBase, IRegelOpphold
    {
        #region IRegelOpphold Members

        public Guid Id
        {
            get
            {
                return new Guid("60B8C205-3286-4117-93F2-801C7AAEF2ED");
            }
        }

        public string Beskrivelse
        {
            get
            {
                return "Regel for evaluering av om en Episode representerer ikke-reell pasientkontakt";
            }
        }

        public DateTime GyldigFraDato
        {
            get
            {
                return new DateTime(2017, 1, 1);
            }
        }

        public DateTime GyldigTilDato
        {
            get
            {
                return new DateTime(2024, 12, 31);
            }
        }

        #endregion

        #region Konstruktører

        public EpisodeErIkkeReellPasientkontakt_2017() : base()
        {
        }

        public EpisodeErIkkeReellPasientkontakt_2017(int sekvensnummer) : base(sekvensnummer)
        {
        }

        #endregion

        #region Member methods

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var episode in episoder.Where(episode => episode.Resultat != null))
            {
                episode.Resultat.ErIkkeReellPasientkontakt = false;

                //Det er ikke en reell pasientkontakt hvis det finnes en takst som samsvarer med en unntakstakst
                if (episode.Kontakt != null && episode.Kontakt.Takster != null &&
                    episode.Kontakt.Takster.Any(x => x.Takstnummer?.ToUpperInvariant() == "201C" || x.Takstnummer?.ToUpperInvariant() == "201D"))
                {
                    // Reached when a Takstnummer equals 201C or 201D in any letter case, such as
                    // 201c. A null Takstnummer gives null and matches neither.
                    episode.Resultat.ErIkkeReellPasientkontakt = true;
                    continue;
                }

                // Codes are upper-cased before comparing, so z763 matches as well. A condition
                // with a null code list is passed over.
                if (episode.Tilstander != null && episode.Tilstander.Any(t => t.Koder != null && t.Koder.Exists(k => k.Verdi.ToUpperInvariant() == "Z763")))
                {
                    episode.Resultat.ErIkkeReellPasientkontakt = true;
                    continue;
                }

                // Without a contact neither of the last two tests applies, and the flag stays
                // false.
                if (episode.Kontakt != null && episode.Kontakt.Type == 12)
                {
                    episode.Resultat.ErIkkeReellPasientkontakt = true;
                }
                else if (episode.Kontakt != null && episode.Kontakt.IndirekteAktivitet == 21)
                {
                    episode.Resultat.ErIkkeReellPasientkontakt = true;
                }
            }
        }

        #endregion
    }
}

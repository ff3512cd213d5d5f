/*
 * Flags each episode that has a result as not a real patient contact when it meets one of several
 * checks, tried in order: a 201C or 201D fee code on its contact, a Z763 code in any of its
 * conditions, contact type 12, or indirect activity 21. The first check that matches sets the flag
 * to true and skips the rest. Episodes whose result is null are left untouched.
 */
namespace SYLAVEL.Regler
{
    using SYLAVEL.Model.Konfigurasjon;
    using SYLAVEL.Model;

    using System;
    using System.Linq;
    using System.Collections.Generic;
    using SYLAVEL.Logg;

    public class EpisodeErIkkeReellPasientkontakt_2025 : RegelBase, IRegelOpphold
    {
        public Guid Id => new Guid("3AF5A7B9-3E5C-4498-9CD0-2D0BCF9CCEEB");
        public string Beskrivelse => "Regel for evaluering av om en Episode representerer ikke-reell pasientkontakt";

        public DateTime GyldigFraDato => new DateTime(2025, 1, 1);
        public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

        public EpisodeErIkkeReellPasientkontakt_2025() : base() { }

        public EpisodeErIkkeReellPasientkontakt_2025(int sekvensnummer) : base(sekvensnummer) { }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var episode in episoder.Where(episode => episode.Resultat != null))
            {
                // The flag is reset first, so any value the result already carries is replaced,
                // and the flag ends false when no check below matches.
                episode.Resultat.ErIkkeReellPasientkontakt = false;

                if (episode.Kontakt != null
                    && episode.Kontakt.Takster != null)
                {
                    // Fee codes 201C and 201D are matched case-insensitively; a null fee number
                    // matches neither.
                    if (episode.Kontakt.Takster.Any(x => x.Takstnummer?.ToUpperInvariant() == "201C" || x.Takstnummer?.ToUpperInvariant() == "201D"))
                    {
                        episode.Resultat.ErIkkeReellPasientkontakt = true;
                        // The continue makes the checks exclusive: once the flag is true, no later
                        // check is evaluated for this episode.
                        continue;
                    }
                }

                if (episode.Tilstander != null)
                {
                    // Only conditions that have a code list are examined, and the match is
                    // case-insensitive, so z763 counts as well.
                    if (episode.Tilstander.Any(t => t.Koder != null && t.Koder.Exists(k => k.Verdi.ToUpperInvariant() == "Z763")))
                    {
                        episode.Resultat.ErIkkeReellPasientkontakt = true;
                        continue;
                    }
                }

                // Kontakt is null-checked in every contact-based test, so an episode without a
                // contact can be flagged only through its conditions.
                if (episode.Kontakt != null
                    && episode.Kontakt.Type == 12)
                {
                    episode.Resultat.ErIkkeReellPasientkontakt = true;
                    continue;
                }

                if (episode.Kontakt != null
                    && episode.Kontakt.IndirekteAktivitet == 21)
                {
                    episode.Resultat.ErIkkeReellPasientkontakt = true;
                    continue;
                }

                if (episode.Kontakt != null
                   && episode.Kontakt.IndirekteAktivitet == 21)
                {
                    episode.Resultat.ErIkkeReellPasientkontakt = true;
                    continue;
                }
            }
        }
    }
}

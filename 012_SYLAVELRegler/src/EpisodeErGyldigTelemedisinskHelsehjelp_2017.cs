/*
 * Marks each episode as valid telemedicine care or not, and starts from false on every run. An
 * episode becomes true only when its contact has Aktivitetssted 3 and IndirekteAktivitet 11. It
 * must also either list a health person who matches the doctor constant with no role or with role
 * 1, or already have ErPHVEllerTSB set on its Resultat. Episodes without a contact stay false.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    public class EpisodeErGyldigTelemedisinskHelsehjelp_2017 : RegelBase, IRegelOpphold
    {
        #region IRegelOpphold Members

        public Guid Id
        {
            get
            {
                return new Guid("F1E4EF53-1075-4D30-A808-0AAD97260120");
            }
        }

        public string Beskrivelse
        {
            get
            {
                return "Regel for å evaluere om en episode representerer gyldig telemedisinsk helsehjelp";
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
                return new DateTime(2018, 12, 31);
            }
        }

        #endregion

        public EpisodeErGyldigTelemedisinskHelsehjelp_2017() : base()
        {
        }

        public EpisodeErGyldigTelemedisinskHelsehjelp_2017(int sekvensNummer) : base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (Episode episode in episoder)
            {
                // Reset so that every episode ends with a definite value even when a check below
                // fails.
                episode.Resultat.ErGyldigTelemedisinskHelsehjelp = false;

                // Computed before the site check. A missing person list leaves it false, and a
                // person without a role counts the same as role 1.
                bool harPlikthavende = false;
                if (episode.Kontakt != null)
                {
                    if (episode.Kontakt.Helsepersoner != null)
                    {
                        harPlikthavende = episode.Kontakt.Helsepersoner.Any(p => p.UtførendeHelsepersonell == Konstanter.UtførendeHelsePersonLege && (!p.Rolle.HasValue || p.Rolle == 1));
                    }

                    if (episode.Kontakt.Aktivitetssted == 3) // Avtalespesialist
                    {
                        if (episode.Kontakt.IndirekteAktivitet.HasValue)
                        {
                            if (episode.Kontakt.IndirekteAktivitet == 11) // Konsultasjon telemedisin
                            {
                                // ErPHVEllerTSB is read from Resultat, so the rule that sets it
                                // must run before this one.
                                if ((harPlikthavende || episode.Resultat.ErPHVEllerTSB))
                                {
                                    episode.Resultat.ErGyldigTelemedisinskHelsehjelp = true;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}

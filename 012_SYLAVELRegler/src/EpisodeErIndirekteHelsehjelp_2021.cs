/*
 * Marks each episode as indirect care from its contact's type and indirect activity. It reads the
 * telemedicine flag in the result, so that flag must already be set for the same episodes before
 * this runs.
 */
using System;
using System.Collections.Generic;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public class EpisodeErIndirekteHelsehjelp_2021 : RegelBase, IRegelOpphold
    {

        private const int IndirektePasientkontakt = 5;

        public Guid Id => new Guid("F9364127-541B-4641-BB27-F7AE95A305AF");
        public string Beskrivelse => "Regel for å evaluere om en episode representerer indirekte helsehjelp";
        public DateTime GyldigFraDato => new DateTime(2021, 1, 1);
        public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

       
        public EpisodeErIndirekteHelsehjelp_2021() : base()
        {

        }

        public EpisodeErIndirekteHelsehjelp_2021(int sekvensNummer) : base(sekvensNummer)
        {

        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var e in episoder)
            {
                e.Resultat.ErIndirekteHelsehjelp = false;

                if (e.Kontakt != null)
                {

                    // With no indirect activity, or when the episode is telemedical, only type 5
                    // with no indirect activity qualifies. So a telemedical episode with an
                    // activity ends false, while a non-telemedical one with an activity reaches
                    // the true branch whatever its type.
                    if (e.Kontakt.IndirekteAktivitet == null ||
                        e.Resultat.ErGyldigTelemedisinskHelsehjelp)
                    {
                        if (e.Kontakt.Type != IndirektePasientkontakt)
                            continue;

                        if (e.Kontakt.IndirekteAktivitet != null)
                            continue;
                    }

                    e.Resultat.ErIndirekteHelsehjelp = true;

                }
            }
        }
    }
}

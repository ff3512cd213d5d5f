/*
 * Marks each episode in the list as valid telemedicine care or not, writing the flag onto the
 * episode's result. The flag is cleared first. It is set only when the episode has a contact whose
 * Aktivitetssted is 3 and whose IndirekteAktivitet holds 11. The configuration and logger are not
 * used, and the rule's validity window covers 2019 only.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System.Collections.Generic;

namespace SYLAVEL.Regler
{
    public class EpisodeErGyldigTelemedisinskHelsehjelp_2019 : RegelBase, IRegelOpphold
    {
        public override System.Guid Id { get => new System.Guid("12CC3BAD-61F4-4493-96B7-7F6BED6DFD24"); }
        public override string Beskrivelse => "Regel for å evaluere om en episode representerer gyldig telemedisinsk helsehjelp";
        public override System.DateTime GyldigFraDato { get => new System.DateTime(2019, 1, 1); }
        public override System.DateTime GyldigTilDato { get => new System.DateTime(2019, 12, 31); }
        public EpisodeErGyldigTelemedisinskHelsehjelp_2019() { }
        public EpisodeErGyldigTelemedisinskHelsehjelp_2019(int sekvensNummer) : base(sekvensNummer) { }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (Episode episode in episoder)
            {
                // Resetting first overwrites any earlier value, so every path that fails the
                // checks below, including an episode with no contact, ends as false.
                episode.Resultat.ErGyldigTelemedisinskHelsehjelp = false;

                if (episode.Kontakt != null && episode.Kontakt.Aktivitetssted == 3)
                {
                    // Bruk av IndirekteAktivitet masseveie/forvaltning for å forenkle implementering uten ekstra datafelt på episode
                    if (episode.Kontakt.IndirekteAktivitet.HasValue)
                    {
                        if (episode.Kontakt.IndirekteAktivitet == 11)
                        {
                            episode.Resultat.ErGyldigTelemedisinskHelsehjelp = true;
                        }
                    }
                }
            }
        }
    }
}

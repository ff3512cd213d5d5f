/*
 * Sets a per-episode flag on episode.Resultat saying whether the episode counts as valid
 * telemedical care, judged only from its contact's Type and Aktivitetssted.
 */
using System;
using System.Collections.Generic;

using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public class EpisodeErGyldigTelemedisinskHelsehjelp_2023 : RegelBase, IRegelOpphold
    {
        public Guid Id => new("9077DC18-38AA-4D64-8AE3-B7422F9B1095");
        public string Beskrivelse => "Regel for å evaluere om en episode representerer gyldig telemedisinsk helsehjelp";
        public DateTime GyldigFraDato => new(2099, 1, 1);
        public DateTime GyldigTilDato => new(2099, 12, 31);

        public EpisodeErGyldigTelemedisinskHelsehjelp_2023() { }
        public EpisodeErGyldigTelemedisinskHelsehjelp_2023(int sekvensNummer) : base(sekvensNummer) { }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var episode in episoder)
            {
                // Reset to false first, so an episode with no contact, or with a combination not
                // matched below, ends up false.
                episode.Resultat.ErGyldigTelemedisinskHelsehjelp = false;

                if (episode.Kontakt is null)
                    continue;

                // Type 6 qualifies at Aktivitetssted 3 or 6, and type 7 only at 3; any other Type
                // always leaves the flag false.
                if (episode.Kontakt.Type == 6)
                    if (episode.Kontakt.Aktivitetssted == 3 || episode.Kontakt.Aktivitetssted == 6)
                        episode.Resultat.ErGyldigTelemedisinskHelsehjelp = true;

                if (episode.Kontakt.Type == 7)
                    if (episode.Kontakt.Aktivitetssted == 3)
                        episode.Resultat.ErGyldigTelemedisinskHelsehjelp = true;
            }
        }
    }
}

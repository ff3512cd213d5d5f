/*
 * Marks at most one condition per episode as the main condition, looking only at conditions with
 * TilstandNr 1. If exactly one such condition exists, it is chosen outright. If there are several,
 * those with Akse below 6 are walked in Akse order, and the first whose KodeNr 1 codes include a
 * value outside the fixed list wins. If none qualifies, the lowest-Akse one is used instead. The
 * flag is only ever set to true, so values already on other conditions stay as they were.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public class EpisodeErHovedtilstand_2024 : RegelBase, IRegelOpphold
    {
        public Guid Id => new Guid("6E9E2006-34CE-4959-9696-713DE9C4F8AC");
        public string Beskrivelse => "Regel for fastsettelse av Episodens Hovedtilstand";
        public DateTime GyldigFraDato => new DateTime(2024, 01, 01);
        public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

        public EpisodeErHovedtilstand_2024()
        {
        }

        public EpisodeErHovedtilstand_2024(int sekvensNummer) : base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // Code values that do not make a condition qualify: a candidate whose KodeNr 1 codes
            // all come from this list is passed over.
            var fiktiveKodeVerdier = new List<string> { "1000", "1999", "2000", "2999", "3000", "3999", "4000", "4999", "5000", "5999", "6000", "6999" };
            // Episodes with a null or empty Tilstander are skipped, so the Count calls below never
            // see null.
            foreach (var episode in episoder.OrderBy(p => p.EpisodeId).Where(episode => episode.Tilstander != null && episode.Tilstander.Count != 0))
            {
                // Er det bare en tilstand med sekvensnummer 1, så er den ErHovedtilstand, uansett hva som er knyttet til den.
                if (episode.Tilstander.Count(tilstand => tilstand.TilstandNr == 1) == 1)
                {
                    episode.Tilstander.First(tilstand => tilstand.TilstandNr == 1).ErHovedtilstand = true;
                }

                // Er det flere så er den første tilstanden som kvalifiserer til å være ErHovedtilstand satt som dette
                else if (episode.Tilstander.Count(tilstand => tilstand.TilstandNr == 1) > 1)
                {
                    var hovedtilstandErSatt = false;
                    // Only Akse below 6 counts, sorted ascending. If every TilstandNr 1 condition
                    // has Akse 6 or higher, this list is empty and the episode gets no main
                    // condition.
                    var sorterteTilstanderPåAkse = episode.Tilstander.Where(x => x.TilstandNr == 1 && x.Akse < 6).OrderBy(x => x.Akse).ToList();
                    foreach (var ti in sorterteTilstanderPåAkse)
                    {
                        if (ti.Koder != null && ti.Koder.Count != 0)
                        {
                            var koder = ti.Koder.Where(kode => kode.KodeNr == 1);
                            // Example: Akse 2 holding only "1000" is skipped, while Akse 4 holding
                            // a value outside the list is marked and the loop stops.
                            if (koder.Any(kode => !fiktiveKodeVerdier.Contains(kode.Verdi)))
                            {
                                ti.ErHovedtilstand = true;
                                hovedtilstandErSatt = true;
                                break;
                            }
                        }
                    }

                    // Fallback when no candidate qualified, e.g. all codes are in the list or
                    // Koder is empty: the lowest-Akse candidate is marked.
                    if (!hovedtilstandErSatt && sorterteTilstanderPåAkse.Count > 0)
                    {
                        sorterteTilstanderPåAkse.First().ErHovedtilstand = true;
                    }
                }
            }
        }
    }
}

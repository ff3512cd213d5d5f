/*
 * Marks the main condition of each episode that has conditions, visiting episodes in id order. A
 * single condition numbered 1 is marked directly. When several conditions are numbered 1, those
 * with an axis are tried in ascending axis order. The first one whose code number 1 has a value
 * outside the listed placeholder values is marked. If none qualifies, the lowest-axis one is
 * marked. Flags are only ever set here, never cleared, and episodes with no condition numbered 1
 * are left unchanged.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable CS1591

namespace SYLAVEL.Regler
{
    public class EpisodeErHovedtilstand : RegelBase, IRegelOpphold
    {
        public override Guid Id
        {
            get { return new Guid("E3B79275-DD54-4492-AC07-908D50B79621"); }
        }

        public override string Beskrivelse
        {
            get { return "Regel for fastsettelse av Episodens Hovedtilstand"; }
        }

        public override DateTime GyldigFraDato
        {
            get { return new DateTime(2014, 1, 1); }
        }

        public override DateTime GyldigTilDato
        {
            get { return new DateTime(2023, 12, 31); }
        }

        public EpisodeErHovedtilstand()
        {
        }

        public EpisodeErHovedtilstand(int sekvensNummer)
           : base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // koder som skal ignoreres og kanskje også den tilstanden koden hører med til.
            List<string> fiktiveKodeVerdier = new List<string>() { "1000", "1999", "2000", "2999", "3000", "3999", "4000", "4999", "5000", "5999", "6000", "6999" };
            var gyldigeForHovedtilstandEpisoder = episoder.OrderBy(p => p.EpisodeId).Where(episode => episode.Tilstander != null && episode.Tilstander.Count != 0);
            foreach (var episode in gyldigeForHovedtilstandEpisoder)
            {
                if (episode.Tilstander.Count(tilstand => tilstand.TilstandNr == 1) == 1)
                {
                    // Exactly one match was counted, so First always finds it.
                    episode.Tilstander.First(tilstand => tilstand.TilstandNr == 1).ErHovedtilstand = true;
                }
                else if (episode.Tilstander.Count(tilstand => tilstand.TilstandNr == 1) > 1)
                {
                    bool funnetHovedtilstand = false;
                    // Conditions numbered 1 with no axis are never chosen when there are several
                    // candidates.
                    var tilstanderMedPrioritet = episode.Tilstander
                            .Where(x => x.TilstandNr == 1 && x.Akse != null)
                            .OrderBy(x => x.Akse).ToList();

                    //akse 2 er alltid med 1. sekundær diagnose som hovedinnleggelsesårsak 
                    //akse 3 inneholder enten skade og forgiftning eller 1.sekundær diagnose som hovedinnleggelsesårsak 
                    foreach (var tilstand in tilstanderMedPrioritet)
                    {
                        //må ha koder
                        if (tilstand.Koder != null && tilstand.Koder.Count != 0)
                        {
                            //leter blant kodene etter eventuelle gyldige hovedtilstander, akse 2 og 3 har bare 1 kode
                            if (tilstand.Koder.Where(kode => kode.KodeNr == 1).Any(kode => !fiktiveKodeVerdier.Contains(kode.Verdi)))
                            {
                                tilstand.ErHovedtilstand = true;
                                funnetHovedtilstand = true;
                                break;
                            }
                        }
                    }
                    // Dersom det kun finnes fiktive koder, velges første (høyest prioritet)
                    if (!funnetHovedtilstand && tilstanderMedPrioritet.Count > 0)
                    {
                        tilstanderMedPrioritet.First().ErHovedtilstand = true;
                    }
                }
            }
        }
    }
}

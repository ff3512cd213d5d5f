/*
 * Copies the takster of an episode's Kontakt onto each Særtjeneste linked to that episode. It uses
 * a map from Særtjeneste Id to episode built by SærtjenesteEpisodeHolder.LageKoblingsDictionary
 * from the episodes that have links. A takst already present from the same episode with the same
 * Takstnummer is not added again, so a second run adds nothing new.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Klasse for knytning av takster til særtjenester
    /// </summary>
    /// <seealso cref="SYLAVEL.Regler.RegelBase" />
    /// <seealso cref="SYLAVEL.Regler.IRegelSærtjeneste" />
    /// <seealso cref="SYLAVEL.Regler.IRegel" />
    public class SærtjenesteTakst : RegelBase, IRegelSærtjeneste
    {
        public Guid Id => new Guid("8DE4B705-1C31-444C-A0A8-28ED5A5E3C98");

        public string Beskrivelse => "Regel for knytning av takster fra episode til særtjeneste";

        public DateTime GyldigFraDato => new DateTime(2014, 1, 1);

        public DateTime GyldigTilDato => new DateTime(2019, 12, 31);

        public SærtjenesteTakst()
        {
        }

        public SærtjenesteTakst(int sekvensNummer) : base(sekvensNummer)
        {
        }

        // CSharpier-ignore-start
        public void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenester, List<Opphold> opphold, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // ToDictionary throws ArgumentException if two linked episodes share an Id.
            var episoderMedEpisodeSærtjenesteKobling = 
                episoder.Where(x => x.EpisodeSærtjenesteKoblinger != null)
                    .ToDictionary(x => x.Id, x => x);

            var koblingerDictionary = 
                SærtjenesteEpisodeHolder.LageKoblingsDictionary(episoderMedEpisodeSærtjenesteKobling);

            foreach (var særtjeneste in særtjenester)
            {
                // A Særtjeneste with no link entry is left unchanged.
                if (koblingerDictionary.TryGetValue(særtjeneste.Id, out var koblingInfo))
                {
                    var episode = episoderMedEpisodeSærtjenesteKobling[koblingInfo.EpisodeId];

                    if (episode == null || episode.Kontakt == null || episode.Kontakt.Takster == null)
                    {
                        continue;
                    }

                    // The query is lazy and its Any check runs while the foreach adds takster, so
                    // duplicates within one episode are also dropped: takster A, A, B on an empty
                    // særtjeneste add A, skip the second A, then add B.
                    var nyeTakster = episode.Kontakt.Takster
                        .Select(takst => new
                        {
                            takst,
                            erLagtTil = særtjeneste.Takster.Any(p => p.OpphavEpisode == episode && p.Takstnummer == takst.Takstnummer)
                        })
                        .Where(d => !d.erLagtTil)
                        .Select(d => d.takst);

                    foreach (var takst in nyeTakster)
                    {
                        // The episode's own Takst object is tagged and added, so the episode and
                        // the særtjeneste hold the same instance.
                        takst.OpphavEpisode = episode;
                        særtjeneste.Takster.Add(takst);
                    }
                }
            }

            episoderMedEpisodeSærtjenesteKobling.Clear();
            koblingerDictionary.Clear();
        }
        // CSharpier-ignore-end
    }
}

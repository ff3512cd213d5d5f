/*
 * Fills each linked særtjeneste's TilstandsKoder and Tilstander from the conditions of the episode
 * it is linked to. As in the procedure list rule, linked episodes are indexed by Id and mapped
 * from særtjeneste Id, so særtjenester without a link are skipped. Conditions with codes are
 * sorted and turned into code pairs by SærtjenesteUtil.LagKodeparliste. Each D/M pair not already
 * present is appended. When no condition is the main one, an empty Kodepar is put first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public class SærtjenesteOppbyggingAvTilstandsliste_2020 : RegelBase, IRegelSærtjeneste
    {
        public Guid Id
        {
            get
            {
                return new Guid("5E9B9F99-DA24-4079-AC45-E030B7FC4354");
            }
        }

        public string Beskrivelse
        {
            get
            {
                return "Regel for oppbygging av Tilstandsliste for gruppering av Særtjenester";
            }
        }

        public DateTime GyldigFraDato
        {
            get
            {
                return new DateTime(2020, 1, 1);
            }
        }

        public DateTime GyldigTilDato
        {
            get
            {
                return new DateTime(2099, 12, 31);
            }
        }

        public SærtjenesteOppbyggingAvTilstandsliste_2020()
        { }

        public SærtjenesteOppbyggingAvTilstandsliste_2020(int sekvensnummer)
            : base(sekvensnummer)
        { }

        public void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenester, List<Opphold> opphold, Konfigurasjon konfigurasjon, ILogger logger)
        {
            var episodeDictionary = episoder.Where(x => x.EpisodeSærtjenesteKoblinger != null).ToDictionary(x => x.Id, x => x);
            var særtjenesteEpisodeHolder = SærtjenesteEpisodeHolder.LageKoblingsDictionary(episodeDictionary);

            foreach (var særtjeneste in særtjenester)
            {
                SærtjenesteEpisodeHolder særtjenesteEpisode;
                bool hentetOk = særtjenesteEpisodeHolder.TryGetValue(særtjeneste.Id, out særtjenesteEpisode);

                if (hentetOk)
                {
                    var episode = episodeDictionary[særtjenesteEpisode.EpisodeId];

                    if (episode != null && episode.Tilstander != null && episode.Tilstander.Count > 0)
                    {
                        var gjeldendeTilstander = episode.Tilstander.Where(p => p.Koder != null).ToList();
                        if (gjeldendeTilstander.Any())
                        {
                            // Main conditions come first, then ascending TilstandNr, then Akse
                            // with a missing Akse counted as 0. For example, a non-main condition
                            // with TilstandNr 1 still follows a main one with TilstandNr 3.
                            var sortertListe = gjeldendeTilstander.OrderByDescending(p => p.ErHovedtilstand).ThenBy(p => p.TilstandNr).ThenBy(p => p.Akse.HasValue ? p.Akse.Value : 0).ToList();

                            // Conditions whose code pair list is null are dropped, and a pair is
                            // skipped when its D and M both equal those of a pair already on the
                            // særtjeneste.
                            var listeMedKoder = sortertListe
                                          .Select(tilstand => SærtjenesteUtil.LagKodeparliste(tilstand))
                                          .Where(kodeparlisteForTilstand => kodeparlisteForTilstand != null)
                                          .SelectMany(kodeparlisteForTilstand => kodeparlisteForTilstand, (kodeparlisteForTilstand, kodepar) => new { kodeparlisteForTilstand, kodepar })
                                          .Where(d => !særtjeneste.TilstandsKoder.Any(p => p.D == d.kodepar.D && p.M == d.kodepar.M))
                                          .Select(d => d.kodepar);

                            // The query is lazy, so each duplicate check runs as this loop pulls
                            // the pair and also sees pairs added earlier in the loop; two
                            // conditions giving the same D/M pair add it once.
                            foreach (var element in listeMedKoder)
                            {
                                særtjeneste.TilstandsKoder.Add(element);
                            }

                            if (!gjeldendeTilstander.Any(p => p.ErHovedtilstand == true))
                            {
                                // Puts an empty Kodepar at index 0 when no condition is marked as
                                // main, shifting the pairs added above by one.
                                særtjeneste.TilstandsKoder.Insert(0, new Kodepar());
                            }

                            // Every sorted condition is added, including those whose code pair
                            // list was null.
                            foreach (var tilstand in sortertListe)
                            {
                                særtjeneste.Tilstander.Add(tilstand);
                            }

                        }

                    }
                }
            }

            episodeDictionary.Clear();
            særtjenesteEpisodeHolder.Clear();
        }
    }
}

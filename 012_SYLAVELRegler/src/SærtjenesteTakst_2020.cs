/*
 * Copies each episode's contact takster into the særtjeneste linked to that episode, and marks
 * each takst with OpphavEpisode. Only episodes that already carry EpisodeSærtjenesteKoblinger are
 * indexed, so this rule must run after the rules that create særtjenester and their links. A
 * særtjeneste with no matching link is left untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Logg;

namespace SYLAVEL.Regler
{
    public class SærtjenesteTakst_2020 : RegelBase, IRegelSærtjeneste
    {
        public Guid Id => new Guid("C8339BC2-4C53-4484-9098-6A17809660CB");

        public string Beskrivelse => "Regel for knytning av takster fra episode til særtjeneste";

        public DateTime GyldigFraDato => new DateTime(2020, 1, 1);

        public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

        public SærtjenesteTakst_2020() : base() { }

        public SærtjenesteTakst_2020(int sekvensNummer) : base(sekvensNummer) { }

        public void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenester, List<Opphold> opphold, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // ToDictionary throws if two linked episodes share an Id.
            var episodeListe = episoder.Where(x => x.EpisodeSærtjenesteKoblinger != null).ToDictionary(x => x.Id, x => x);
            var særtjenesteEpisodeHolderDictionary = SærtjenesteEpisodeHolder.LageKoblingsDictionary(episodeListe);
            
            foreach (Særtjeneste særtjeneste in særtjenester)
            {
                if (særtjenesteEpisodeHolderDictionary.TryGetValue(særtjeneste.Id, out var sep))
                {
                    var episode = episodeListe[sep.EpisodeId];
                    if (episode != null && episode.Kontakt != null)
                    {
                        if (episode.Kontakt.Takster != null)
                        {
                            // Grunnlaget for beregning fra takst i Særtjeneste er _filtrert_. Det er bare 
                            // takst  fra samme episode som he gruppering er knyttet til som legges til.
                            foreach (var takst  in episode.Kontakt.Takster.Select(takst => new { takst, erLagtTil = særtjeneste.Takster.Any(p => p.OpphavEpisode == episode && p.Takstnummer == takst.Takstnummer) }).Where(d => d.erLagtTil == false).Select(d => d.takst))
                            {
                                // The erLagtTil test is lazy, so it sees takster added earlier in
                                // this same loop. With takster A, A and B, only the first A and
                                // then B are added, and running the rule again adds nothing new.
                                takst.OpphavEpisode = episode;
                                særtjeneste.Takster.Add(takst);
                            }
                        }
                    }
                }
            }
            episodeListe.Clear();
            særtjenesteEpisodeHolderDictionary.Clear();
        }
    }
}

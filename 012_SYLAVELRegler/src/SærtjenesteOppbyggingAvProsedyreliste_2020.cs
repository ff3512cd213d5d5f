/*
 * Fills each linked særtjeneste's Prosedyrekoder from the episode it is linked to and from its own
 * takster. Episodes with links are indexed by Id, and
 * SærtjenesteEpisodeHolder.LageKoblingsDictionary turns them into a lookup from særtjeneste Id to
 * that episode. For each særtjeneste found there, every code of the episode's procedures is
 * appended, with A0093 and A0094 kept only when the link's type is 2. The sorted, distinct takst
 * numbers are appended after them. Særtjenester without a link are left untouched, so the rules
 * that create særtjenester and links must run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public class SærtjenesteOppbyggingAvProsedyreliste_2020 : RegelBase, IRegelSærtjeneste
    {
        public Guid Id
        {
            get
            {
                return new Guid("90E61089-45A6-4F0F-8DCA-749758A897BA");
            }
        }

        public string Beskrivelse
        {
            get
            {
                return "Regel for oppbygging av Prosedyreliste for gruppering av Særtjenester";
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
                return new DateTime(2020, 12, 31);
            }
        }

        public SærtjenesteOppbyggingAvProsedyreliste_2020()
        { }

        public SærtjenesteOppbyggingAvProsedyreliste_2020(int sekvensnummer)
            : base(sekvensnummer)
        { }

        public void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenester, List<Opphold> opphold, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // Only episodes that already have links are indexed; a duplicate episode Id among them
            // makes ToDictionary throw.
            var episodeDictionary = episoder.Where(x => x.EpisodeSærtjenesteKoblinger != null).ToDictionary(x => x.Id, x => x);
            var særtjenesteEpisodeHolder = SærtjenesteEpisodeHolder.LageKoblingsDictionary(episodeDictionary);

            foreach (var særtjeneste in særtjenester)
            {
                SærtjenesteEpisodeHolder særtjenesteEpisode;
                bool hentetOk = særtjenesteEpisodeHolder.TryGetValue(særtjeneste.Id, out særtjenesteEpisode);

                if (hentetOk)
                {
                    var episode = episodeDictionary[særtjenesteEpisode.EpisodeId];

                    if (episode != null && episode.Prosedyrer != null && episode.Prosedyrer.Count > 0)
                    {
                        var gjeldendeProsedyrer = episode.Prosedyrer.Where(p => p.Koder != null).ToList();
                        if (gjeldendeProsedyrer.Any())
                        {
                            // finner den koblingen for denne særtjenesten og finner særtjenestetypen
                            var særtjenesteTypeEpisodeKobling = episode.EpisodeSærtjenesteKoblinger.FirstOrDefault(s => s.Særtjeneste_Id == særtjeneste.Id);

                            if (særtjenesteTypeEpisodeKobling == null)
                            {
                                // A særtjeneste with no matching link on the episode is skipped
                                // entirely, including the takst step below.
                                continue;
                            }

                            int særtjenestetype = særtjenesteTypeEpisodeKobling.Særtjenestetype;

                            foreach (var prosedyre in gjeldendeProsedyrer)
                            {
                                foreach (var kode in prosedyre.Koder)
                                {
                                    // Det er kun Avansert radioterapi
                                    if ((kode.Verdi == "A0093" || kode.Verdi == "A0094") && særtjenestetype != 2)
                                    {
                                        continue;
                                    }

                                    // Codes are appended in procedure order and are not
                                    // de-duplicated against codes already in the list.
                                    særtjeneste.Prosedyrekoder.Add(kode.Verdi);
                                }
                            }

                        }

                    }

                    // tar også med takster som prosedyrekoder i Nettbaserte tjenestetilbud og Medisinske kvalitetsregistre
                    var takster = new List<string>();

                    if (særtjeneste.Takster != null)
                    {
                        takster = LagListeMedTakstVerdier(særtjeneste.Takster);
                    }

                    // This runs even when the episode has no procedures, so a særtjeneste can end
                    // up with only takst numbers.
                    særtjeneste.Prosedyrekoder.AddRange(takster);
                }
            }

            // Only the local lookups are cleared; the episodes and særtjenester keep the changes
            // made above.
            episodeDictionary.Clear();
            særtjenesteEpisodeHolder.Clear();
        }

        private List<string> LagListeMedTakstVerdier(List<Takst> takster)
        {
            var takstVerdier = new List<string>();

            // Null or empty input gives an empty list rather than null, so AddRange in Utfør
            // always receives a list.
            if (takster == null || takster.Count == 0)
            {
                return takstVerdier;
            }

            var gjeldendeTakster = takster.Where(p => p.Takstnummer != null).ToList();
            if (!gjeldendeTakster.Any())
            {
                return takstVerdier;
            }

            // Example: takster [B2, null, A1, A1] become [A1, A1, B2] here after the null is
            // filtered out. Distinct then keeps first occurrences in order, giving [A1, B2].
            takstVerdier = gjeldendeTakster.OrderBy(p => p.Takstnummer).Select(t => t.Takstnummer).ToList();
            //Legg på distinct sikkerhetsmessig
            takstVerdier = takstVerdier.Select(t => t).Distinct().ToList();
            return takstVerdier;
        }
    }
}

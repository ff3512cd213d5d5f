/*
 * Fills each linked special service's Prosedyrekoder with the procedure code values of its
 * episode, then with the service's tariff numbers. Episodes that carry links are indexed by Id,
 * and LageKoblingsDictionary turns them into holders looked up by service Id; a service with no
 * holder is left untouched. The link's Særtjenestetype decides which special codes a service may
 * keep, matching the types 1 and 2 set by the rules that create these services.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Logg;
using System.Xml.Serialization;
using Model = SYLAVEL.Model;

namespace SYLAVEL.Regler
{
    public class SærtjenesteOppbyggingAvProsedyreliste : RegelBase, IRegelSærtjeneste
    {
        /// <summary>
        /// Id til regelen
        /// </summary>
        public Guid Id
        {
            get
            {
                return new Guid("4E2C5EB2-5B0A-457A-AC3F-5BAB44501DA1");
            }
        }

        /// <summary>
        /// Beskrivelse av hva regelen gjør
        /// </summary>
        public string Beskrivelse
        {
            get
            {
                return "Regel for oppbygging av Prosedyreliste for gruppering av Særtjenester";
            }
        }

        /// <summary>
        /// Konstruktør
        /// </summary>
        public SærtjenesteOppbyggingAvProsedyreliste() : base()
        {
                
        }

        /// <summary>
        /// Dato for første gyldighet
        /// </summary>
        public DateTime GyldigFraDato
        {
            get { return new DateTime(2014, 1, 1); }
        }

        /// <summary>
        /// Dato for siste gyldighet
        /// </summary>
        public DateTime GyldigTilDato
        {
            get { return new DateTime(2019, 12, 31); }
        }

        /// <summary>
        /// Konstruktør som setter sekvensnummer i basen
        /// </summary>
        /// <param name="sekvensnummer"></param>
        public SærtjenesteOppbyggingAvProsedyreliste(int sekvensnummer) : base(sekvensnummer)
        {
        }

        /// <summary>
        /// Utfører logikken. Legger til ProsedyreKoder på SærtjenesteBase
        /// </summary>
        /// <param name="episoder"></param>
        /// <param name="særtjenester"></param>
        /// <param name="opphold"></param>
        /// <param name="konfigurasjon"></param>
        /// <param name="logger"></param>
        public void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenester, List<Opphold> opphold, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // Episode Ids must be unique here, since ToDictionary throws on a duplicate key;
            // episodes without a link list are left out.
            var dict = episoder.Where(x => x.EpisodeSærtjenesteKoblinger != null).ToDictionary(x => x.Id, x => x);
            var koblingsDict = SærtjenesteEpisodeHolder.LageKoblingsDictionary(dict);

            foreach (var særtjeneste in særtjenester)
            {
                SærtjenesteEpisodeHolder seHolder;
                if (koblingsDict.TryGetValue(særtjeneste.Id, out seHolder))
                {
                    var episode = dict[seHolder.EpisodeId];

                    if (episode == null) continue;

                    if (episode.Prosedyrer != null && episode.Prosedyrer.Count > 0)
                    {
                        var epidProsedyre = episode.Prosedyrer.Where(p => p.Koder != null).ToList();
                        if (epidProsedyre.Any())
                        {
                            // The first link on the episode that points at this service gives its
                            // type; with no such link the service is skipped, tariff numbers
                            // included.
                            var episodeSærtjenesteKobling = episode.EpisodeSærtjenesteKoblinger.FirstOrDefault(s => s.Særtjeneste_Id == særtjeneste.Id);
                            if(episodeSærtjenesteKobling == null) continue;
                            int særtjenestetype = episodeSærtjenesteKobling.Særtjenestetype;
                            foreach (var prose in epidProsedyre)
                            {
                                foreach (var kode in prose.Koder)
                                {
                                    // A type 1 service keeps WL000 and drops A0093 and A0094, a
                                    // type 2 service does the reverse, and any other code is kept
                                    // for both types; a value that appears in several procedures
                                    // is added again each time.
                                    if (kode.Verdi == "WL000" && særtjenestetype != 1) continue;
                                    if ((kode.Verdi == "A0093" || kode.Verdi == "A0094") && særtjenestetype != 2) continue;

                                    særtjeneste.Prosedyrekoder.Add(kode.Verdi);
                                }
                            }
                        }
                    }

                    // Tariff numbers are added even when the episode has no procedures, and they
                    // come after the procedure codes.
                    var takstverdier = new List<string>();
                    if (særtjeneste.Takster != null)
                    {
                        takstverdier = LagListeMedTakstVerdier(særtjeneste.Takster);
                    }
                    særtjeneste.Prosedyrekoder.AddRange(takstverdier);
                    
                }
            }
            // Only the two local lookups are emptied; the episodes and services they referred to
            // are unchanged.
            dict.Clear();
            koblingsDict.Clear();

        }

        /// <summary>
        /// Returns the non-null Takstnummer values sorted and with duplicates removed, or an empty
        /// list for null or empty input; for example B, A, B gives A, B.
        /// </summary>
        private List<string> LagListeMedTakstVerdier(List<Takst> takster)
        {
            var liste = new List<string>();
            if (takster == null || takster.Count == 0)
            {
                return liste;
            }
            var takstmedverdi = takster.Where(p => p.Takstnummer != null).ToList();
            if (!takstmedverdi.Any()) return liste;
            liste = takstmedverdi.OrderBy(p => p.Takstnummer).Select(t => t.Takstnummer).ToList();
            return liste.Select(t => t).Distinct().ToList();
        }
    }
}

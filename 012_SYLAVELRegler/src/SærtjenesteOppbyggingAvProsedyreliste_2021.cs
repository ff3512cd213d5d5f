using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Tar for seg oppbygningen av en Særtjenestes prosedyreliste for evaluering mot gyldige STG-grupperinger.
    /// Den tillegger Særtjenestens prosedyreliste fra Episodens prosedyrer og Særtjenestens egne innrapporterte
    /// takster.
    /// </summary>
    public class SærtjenesteOppbyggingAvProsedyreliste_2021 : RegelBase, IRegelSærtjeneste
    {
        public Guid Id => new Guid("3135C782-5FA1-4E23-AC7E-DC74A81F14E8"); 
        public string Beskrivelse => "Regel for oppbygging av Prosedyreliste for gruppering av Særtjenester";
        public SærtjenesteOppbyggingAvProsedyreliste_2021() : base() { }
        public DateTime GyldigFraDato => new DateTime(2021, 1, 1);
        public DateTime GyldigTilDato => new DateTime(2099, 12, 31);
        public SærtjenesteOppbyggingAvProsedyreliste_2021(int sekvensnummer) : base(sekvensnummer) { }

        /// <summary>
        /// Tillegger en Særtjenestes prosedyreliste for dette grupperingsforsøkt.
        /// 
        /// Postkondisjon:
        /// 
        /// Prosedyrekoder lagt til som angitt Særtjenestetype.
        /// 
        /// Parameter episoder: Episoder å vurdere for tillegging.
        /// </summary>
        public void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenester, List<Opphold> opphold, SYLAVEL.Model.Konfigurasjon.Konfigurasjon konfigurasjon, ILogger logger)
        {
            // Only episodes that have a link list are indexed. Two such episodes with the same Id
            // make ToDictionary throw.
            Dictionary<long, Episode> episoderDict = episoder.Where(x => x.EpisodeSærtjenesteKoblinger != null).ToDictionary(x => x.Id, x => x);

            //Lage Dictionary med Særtjeneste og KobletEpisode
            Dictionary<long, SærtjenesteEpisodeHolder> eksternKobling = SærtjenesteEpisodeHolder.LageKoblingsDictionary(episoderDict);

            //Bygg opp prosedyrelisten for alle særtjenester
            foreach (Særtjeneste særtjeneste in særtjenester)
            {
                if (eksternKobling.TryGetValue(særtjeneste.Id, out SærtjenesteEpisodeHolder eh))
                {
                    Episode episode = episoderDict[eh.EpisodeId];

                    if (episode != null && episode.Prosedyrer != null && episode.Prosedyrer.Count > 0)
                    {
                        List<Prosedyre> prosedyreListe = episode.Prosedyrer.Where(p => p.Koder != null).ToList();

                        if (prosedyreListe.Any())
                        {
                            //Hent koblingen mellom episoden og særtjenesten
                            EpisodeSærtjenesteKobling koblingstype = episode.EpisodeSærtjenesteKoblinger.FirstOrDefault(s => s.Særtjeneste_Id == særtjeneste.Id);
                            // Without a link to this særtjeneste, continue skips both the
                            // episode's procedures and the takster below.
                            if (koblingstype == null) continue;
                            int høvret = koblingstype.Særtjenestetype;

                            //Hent alle kodeunntak for de andre særtjenestetypene, som skal utelukkes fra prosedyrelisten.
                            Dictionary<int, string> kodeUnntakDict = new Dictionary<int, string> { { 2,"Hjemmebasert dialyse" }, { 3,"Spesielle teamtjenestetilbud" }, { 4,"Nettbaserte tjenestetilbud" }, { 5,"Legemiddelbehandling" }, { 6,"Prosedyrekoder som reflekterer registrering i medisinske kvalitetsregistre" }, { 7,"Samarbeidsaktiviteter" }, { 8,"Lysbehandling" } };

                            // Removing the særtjeneste's own type keeps its own codes while
                            // excluding codes that belong to every other type. For example, for
                            // type 2, codes listed under types 3 to 8 are dropped. A type not in
                            // the table removes nothing, so codes of all seven types are excluded.
                            kodeUnntakDict.Remove(høvret);

                            // This query is deferred and evaluated again for every code checked in
                            // the loop below.
                            IEnumerable<KodeUnntak> UnntaksTyper = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => kodeUnntakDict.ContainsValue(x.Unntakstype));

                            foreach (Prosedyre prosedyre in prosedyreListe)
                            {
                                foreach (Kode kode in prosedyre.Koder)
                                {
                                    //Filtrer ut alle prosedyrekoder som finnes blant kodeunntakene. 
                                    if (!UnntaksTyper.Any(k => k.Kode == kode.Verdi))
                                    {
                                        // Duplicate codes from several procedures are all added,
                                        // and any existing entries are kept.
                                        særtjeneste.Prosedyrekoder.Add(kode.Verdi);
                                    }
                                }
                            }
                            kodeUnntakDict.Clear();
                        }
                    }
                    //Alle takster som er rapportert på særtjenesten.
                    List<String> takstVerdier = new List<String>();

                    if (særtjeneste.Takster != null)
                    {
                        takstVerdier = LagListeMedTakstVerdier(særtjeneste.Takster);
                    }

                    // Takster are appended after the procedure codes. This also happens when the
                    // episode has no procedures, but not when the link lookup above hit continue.
                    særtjeneste.Prosedyrekoder.AddRange(takstVerdier);
                }
            }

            //Clean up Dictionaries
            episoderDict.Clear();
            eksternKobling.Clear();
        }

        private List<String> LagListeMedTakstVerdier(List<Takst> takster)
        {
            List<String> ts = new List<String>();

            // Null or empty input gives an empty list, never null.
            if (takster == null || takster.Count == 0) return ts;

            //Ta med alle takster som har takstnummer.
            List<Takst> controlledTakstList = takster.Where(p => p.Takstnummer != null).ToList();

            if (!controlledTakstList.Any()) return ts;

            // Takster are sorted by takstnummer before Distinct. Distinct keeps the first
            // occurrence, so "B", "A", "B" becomes "A", "B".
            ts = controlledTakstList.OrderBy(p => p.Takstnummer).Select(t => t.Takstnummer).ToList();

            return ts.Select(t => t).Distinct().ToList();
        }
    }
}

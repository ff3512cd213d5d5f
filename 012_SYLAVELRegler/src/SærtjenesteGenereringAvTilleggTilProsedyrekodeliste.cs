using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    public class SærtjenesteGenereringAvTilleggTilProsedyrekodeliste : RegelBase, IRegelSærtjeneste
    {
        public Guid Id { get { return new Guid("29A40FB3-1C44-4595-8F18-8BC1BC649043"); } }
        public DateTime GyldigFraDato { get { return new DateTime(2020, 1, 1); } }
        public DateTime GyldigTilDato { get { return new DateTime(2020, 12, 31); } }

        public string Beskrivelse { get { return "Regel for generering av tillegg til særtjenestens prosedyrekodeliste"; } }

        /// <summary>
        /// Konstuktør som kun kaller base()
        /// </summary>
        public SærtjenesteGenereringAvTilleggTilProsedyrekodeliste() : base()
        {
        }

        /// <summary>
        /// Konsturktør som overfører sekvensnummer til base-klasse
        /// </summary>
        /// <param name="sekvensnummer"></param>
        public SærtjenesteGenereringAvTilleggTilProsedyrekodeliste(int sekvensnummer) : base(sekvensnummer)
        {
        }

        /// <summary>
        /// Regelutførelse SærtjenesteGenereringAvTilleggTilProsedyrekodeliste
        /// Denne regelen legger til en tilleggskode "SYLAVEL_002" for særtiljenester med tilknyttet episode der episoden er PHV eller TSB
        /// </summary>
        /// <param name="episoder"></param>
        /// <param name="særtjenesteListe"></param>
        /// <param name="opphold"></param>
        /// <param name="konfigurasjon"></param>
        /// <param name="logger"></param>
        public void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenesteListe, List<Opphold> opphold, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // Ids must be unique among episodes that have links, or ToDictionary throws.
            Dictionary<long, Episode> episodeDictionary = episoder
                .Where(x => x.EpisodeSærtjenesteKoblinger != null)
                .ToDictionary(x => x.Id, x => x);

            //alle særtjenester som er koblet mot episodene
            Dictionary<long, SærtjenesteEpisodeHolder> særtjenesteKoblinger = SærtjenesteEpisodeHolder.LageKoblingsDictionary(episodeDictionary);

            foreach (Særtjeneste særtjeneste in særtjenesteListe)
            {
                //har vi et tilknyttet episoderelement?
                SærtjenesteEpisodeHolder særKobling;
                // Special services with no linked episode are left unchanged.
                if(særtjenesteKoblinger.TryGetValue(særtjeneste.Id, out særKobling))
                {
                    // Indexing throws if a link refers to an episode that was filtered out above
                    // or is missing.
                    Episode episode = episodeDictionary[særKobling.EpisodeId];
                    if (episode != null)
                    {
                        if (episode.Resultat?.ErPHVEllerTSB == true)
                        {
                            // Appended on every run, so running the rule twice on the same list
                            // adds the code twice.
                            særtjeneste.Prosedyrekoder.Add("SYLAVEL_002");
                        }
                    }  
                }
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Adds the pseudo codes SYLAVEL_002 and SYLAVEL_007 to the procedure list of each særtjeneste that has
    /// a linked episode, using that episode's state.
    /// </summary>
    public class SærtjenesteGenereringAvTilleggTilProsedyrekodeliste_2021 : RegelBase, IRegelSærtjeneste
    {
        public Guid Id => new Guid("34BCF3C9-86B0-480A-95AA-04AC6DBC5D33");
        public string Beskrivelse => "Regel for generering av tillegg til særtjenestens prosedyrekodeliste";
        public DateTime GyldigFraDato => new DateTime(2021, 1, 1);
        public DateTime GyldigTilDato => new DateTime(2099, 12, 31);
        public SærtjenesteGenereringAvTilleggTilProsedyrekodeliste_2021() : base() { }
        public SærtjenesteGenereringAvTilleggTilProsedyrekodeliste_2021(int sekvensnummer) : base(sekvensnummer) { }

        /// <summary>
        /// Similar to EpisodeGenereringAvTilleggTilProsedyrekodeliste, but adds codes to the procedure list
        /// of the særtjeneste linked to an episode (EpisodeSærtjenesteKoblinger)
        /// 
        /// 
        /// Forutsetninger:
        /// 
        /// Episode:
        /// - Episoden har en EpisodeSærtjenesteKobling som matcher en Særtjeneste Id
        /// 
        /// Postkondisjon: Utfører følgende:
        /// 
        /// - dersom Episoden er PHV- eller TSB-behandling skal kode SYLAVEL_002 inkluderes
        /// - dersom Episodens avdelingskode representerer teamenheter skal kode SYLAVEL_007 inkluderes
        /// </summary>
        public void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenesteListe, List<Opphold> opphold, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // Only episodes that have a link list are indexed. ToDictionary throws if two of these
            // episodes share an Id.
            Dictionary<long, Episode> episoderDict = episoder.Where(x => x.EpisodeSærtjenesteKoblinger != null).ToDictionary(x => x.Id, x => x);

            //Lage Dictionary med Særtjeneste og KobletEpisode
            Dictionary<long, SærtjenesteEpisodeHolder> eksternKobling = SærtjenesteEpisodeHolder.LageKoblingsDictionary(episoderDict);

            foreach (Særtjeneste særtjeneste in særtjenesteListe)
            {
                // A særtjeneste without a linked episode gets no pseudo codes.
                if (eksternKobling.TryGetValue(særtjeneste.Id,out SærtjenesteEpisodeHolder eh))
                {
                    Episode episode = episoderDict[eh.EpisodeId];
                    if (episode != null)
                    {
                        //SYLAVEL_002 - dersom episoden er PHV eller TSB-behandling
                        if (episode.Resultat?.ErPHVEllerTSB ?? false)
                        {
                            // Codes are appended without a duplicate check, so running the rule
                            // twice on the same list adds them twice.
                            særtjeneste.Prosedyrekoder.Add("SYLAVEL_002");
                        }

                        //SYLAVEL_007 -Dersom episodens stedkode/avdelingskode er knyttet til et parkeringsavdeling for en teameenhet. 
                        if (episode.Enheter != null)
                        {
                            // Any department code starting with one of the three prefixes matches.
                            // An Enheter list that is null or empty adds nothing.
                            if (episode.Enheter.Any(e => e.OffisiellAvdelingskode != null && (e.OffisiellAvdelingskode.StartsWith("B99981") || e.OffisiellAvdelingskode.StartsWith("B99982") || e.OffisiellAvdelingskode.StartsWith("B99983"))))
                            {
                                særtjeneste.Prosedyrekoder.Add("SYLAVEL_007");
                            }
                        }
                    }
                }
            }
        }
    }
}

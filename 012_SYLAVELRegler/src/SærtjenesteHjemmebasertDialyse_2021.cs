/*
 * Creates a new særtjeneste for each episode whose procedures contain a code listed among the
 * configuration's exceptions of type "Hjemmebasert dialyse". The new særtjeneste takes the
 * episode's patient and a fresh STG. It is tied back to the episode through an
 * EpisodeSærtjenesteKobling of type 2, which records the særtjeneste's Id. Both the episode's link
 * list and the passed særtjeneste list are extended in place, which is how the result leaves the
 * method.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Denne regelen oppretter særtjenester for episoder med prosedyrekoder for hjemmebasert dialyse.
    /// 
    /// Prosedyrekodene hentes fra kodeunntakene av typen "Hjemmebasert dialyse". Hver særtjeneste
    /// kobles til episoden med særtjenestetype 2.
    /// </summary>
    public class SærtjenesteHjemmebasertDialyse_2021 : RegelBase, IRegelSærtjeneste
    {
        public Guid Id => new Guid("FE2FC9F9-6CD5-4C6E-B310-812CBD0CEFA7");
        public string Beskrivelse => "Regel for opprettelse av Særtjenester basert på Episoder som inneholder informasjon om hjemmebasert dialyse";
        public DateTime GyldigFraDato => new DateTime(2021, 1, 1);
        /// <summary>
        /// The validity window covers calendar year 2021 only.
        /// </summary>
        public DateTime GyldigTilDato => new DateTime(2021, 12, 31);
        public SærtjenesteHjemmebasertDialyse_2021() : base() { }
        public SærtjenesteHjemmebasertDialyse_2021(int sekvensnummer) : base(sekvensnummer) { }

        /// <summary>
        /// Opprette særtjeneste for hjemmbasert dialyse.
        /// </summary>
        /// <param name="episoder">Episoder til evaluering</param>
        /// <param name="særtjenester">Særtjenesteliste som kan populeres</param>
        /// <param name="konfigurasjon">Konfigurasjon</param>
        /// <param name="logger">Loggobjekt</param>
        public void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenester, List<Opphold> opphold, SYLAVEL.Model.Konfigurasjon.Konfigurasjon konfigurasjon, ILogger logger)
        {
            // This is a lazy query, enumerated again for every procedure code checked below. If it
            // yields nothing, no episode gets a dialysis særtjeneste.
            IEnumerable<KodeUnntak> kodeUnntak = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "Hjemmebasert dialyse");
            foreach (Episode episode in episoder)
            {
                bool hjemmebasertDialyseErFunnet = false;
                if (episode.Prosedyrer != null)
                {
                    // Matching uses exact string equality between any code value of any procedure
                    // and any exception code. For example, a procedure with codes A and B matches
                    // when B is in the list.
                    hjemmebasertDialyseErFunnet = episode.Prosedyrer.Any(k =>
                    kodeUnntak.Any(u => k.Koder.Any(p => p.Verdi == u.Kode)));
                }

                // At most one særtjeneste is created per episode, however many procedures or codes
                // match.
                if (hjemmebasertDialyseErFunnet)
                {
                    Særtjeneste særtjeneste = new Særtjeneste
                    {
                        Pasient = episode.Pasient,
                        STG = new STG(),
                    };

                    // The link copies særtjeneste.Id as it stands right after the object above is
                    // constructed.
                    EpisodeSærtjenesteKobling episodeSærtjenesteKobling = new EpisodeSærtjenesteKobling
                    {
                        Episode = episode,
                        Særtjenestetype = 2,
                        Særtjeneste_Id = særtjeneste.Id
                    };

                    // An episode with no links gets a new list. Existing links are kept, so an
                    // episode can end up with several links.
                    if (episode.EpisodeSærtjenesteKoblinger == null) { episode.EpisodeSærtjenesteKoblinger = new List<EpisodeSærtjenesteKobling>(); }

                    episode.EpisodeSærtjenesteKoblinger.Add(episodeSærtjenesteKobling);

                    særtjenester.Add(særtjeneste);
                }
            }
        }
    }
}

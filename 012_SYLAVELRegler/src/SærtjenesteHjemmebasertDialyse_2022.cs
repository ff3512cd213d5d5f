/*
 * Creates a special service of link type 2 for each episode that is flagged valid for
 * special-service creation and has a procedure with a code listed among the user configuration's
 * code exceptions of type "Hjemmebasert dialyse". Each service takes the episode's patient and a
 * new STG. It is linked to the episode through a new EpisodeSærtjenesteKobling that carries the
 * service's Id, and it is appended to the caller's list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Logg;

namespace SYLAVEL.Regler
{
    public class SærtjenesteHjemmebasertDialyse_2022 : RegelBase, IRegelSærtjeneste
    {
        public Guid Id => Guid.Parse("F595314E-0C92-444E-90E4-B60A538B21C9");
        public string Beskrivelse => "Regel for opprettelse av Særtjenester basert på Episoder som inneholder informasjon om hjemmebasert dialyse";

        public DateTime GyldigFraDato => new DateTime(2022, 1, 1);

        public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

        public SærtjenesteHjemmebasertDialyse_2022() : base() { }

        public SærtjenesteHjemmebasertDialyse_2022(int sekvensnummer) : base(sekvensnummer) { }

        public void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenester, List<Opphold> opphold, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // Where is deferred, so this filter runs again on every lookup inside the loop.
            var kodeUnntak = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "Hjemmebasert dialyse");

            foreach (var episode in episoder)
            {
                // Only a flag value of true lets the episode through.
                if (episode.Resultat.ErGyldigForOpprettelseAvSærtjeneste == true)
                {
                    var harIkkePasientrelatertHemodialyse = false;
                    if (episode.Prosedyrer != null)
                    {
                        // One matching code on any procedure is enough, and several matches still
                        // yield just one service for the episode.
                        harIkkePasientrelatertHemodialyse = episode.Prosedyrer.Any(k => kodeUnntak.Any(u => k.Koder.Any(p => p.Verdi == u.Kode)));
                    }

                    if (harIkkePasientrelatertHemodialyse)
                        {
                            var særtjeneste = new Særtjeneste() { Pasient = episode.Pasient, STG = new STG() };

                            var episodeSærtjenesteKobling = new EpisodeSærtjenesteKobling()
                            {
                                Episode = episode,
                                Særtjenestetype = 2,
                                Særtjeneste_Id = særtjeneste.Id // lagres ikke i SYLAVEL_Komponent
                            };

                            // Created on first use so links already on the episode are kept.
                            if (episode.EpisodeSærtjenesteKoblinger == null)
                            {
                                episode.EpisodeSærtjenesteKoblinger = new List<EpisodeSærtjenesteKobling>();
                            }

                            episode.EpisodeSærtjenesteKoblinger.Add(episodeSærtjenesteKobling);
                            særtjenester.Add(særtjeneste);
                        }
                }
            }
        }
    }
}

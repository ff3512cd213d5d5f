/*
 * Creates a special service of link type 5 for each episode flagged valid for special-service
 * creation whose procedures or contact tariffs hit the user configuration's code exceptions of
 * type "Legemiddelbehandling". The same exception list is matched against procedure code values
 * and against tariff numbers, and a hit in either is enough. Each service takes the episode's
 * patient and a new STG. It is linked to the episode through a new EpisodeSærtjenesteKobling
 * carrying the service's Id, and it is appended to the caller's list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Logg;

namespace SYLAVEL.Regler
{
    public class SærtjenesteLegemiddelbehandling_2022 : RegelBase, IRegelSærtjeneste
    {
        public Guid Id => Guid.Parse("C358FF02-C96D-487E-BA22-619E7775C0AA");
        public string Beskrivelse => "Regel for opprettelse av Særtjenester basert på Episoder som inneholder informasjon om legemiddelbehandling";

        public DateTime GyldigFraDato => new DateTime(2022, 1, 1);

        public DateTime GyldigTilDato => new DateTime(2099, 1, 31);

        public SærtjenesteLegemiddelbehandling_2022() : base() { }

        public SærtjenesteLegemiddelbehandling_2022(int sekvensnummer) : base(sekvensnummer) { }

        public void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenester, List<Opphold> opphold, Konfigurasjon konfigurasjon, ILogger logger)
        {
            var kodeUnntak = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "Legemiddelbehandling");

            foreach (var episode in episoder)
            {
                if (episode.Resultat.ErGyldigForOpprettelseAvSærtjeneste == true)
                {
                    var harPasientrelatertCytostatikaBehandling = false;
                    // Both flags start false, so an episode with no procedures or no tariffs
                    // counts as having no hit from that source.
                    var harPasientrelatertViralInfeksjonMikrobiellTerapi = false;

                    if (episode.Prosedyrer != null)
                    {
                        harPasientrelatertCytostatikaBehandling = episode.Prosedyrer.Any(k => kodeUnntak.Any(u => k.Koder.Any(p => p.Verdi == u.Kode)));
                    }

                    if (episode.Kontakt?.Takster != null)
                    {
                        // Takstnummer is compared with the same Kode field used for procedure
                        // codes, so one exception entry can match either source.
                        harPasientrelatertViralInfeksjonMikrobiellTerapi = episode.Kontakt.Takster.Any(k => kodeUnntak.Any(u => k.Takstnummer == u.Kode));
                    }

                    // Example: an episode with a matching tariff and a matching procedure still
                    // gets exactly one service, not two.
                    if (harPasientrelatertCytostatikaBehandling || harPasientrelatertViralInfeksjonMikrobiellTerapi)
                    {
                        var særtjeneste = new Særtjeneste() { Pasient = episode.Pasient, STG = new STG() };

                        var episodeSærtjenesteKobling = new EpisodeSærtjenesteKobling()
                        {
                            Episode = episode,
                            Særtjenestetype = 5,
                            Særtjeneste_Id = særtjeneste.Id // lagres ikke i SYLAVEL_Komponent
                        };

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

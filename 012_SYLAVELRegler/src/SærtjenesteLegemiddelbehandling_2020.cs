/*
 * Creates one særtjeneste for each episode that carries a code from the user configuration's
 * exception list of type "Legemiddelbehandling". The code can appear among the codes of the
 * episode's procedures or among the takst numbers of its contact. Each new særtjeneste takes the
 * episode's patient and a new STG. An EpisodeSærtjenesteKobling holding type 5 and the
 * særtjeneste's Id ties it to the episode. The særtjeneste goes into the shared list passed in,
 * and the link goes onto the episode, where the rules that later build procedure and condition
 * lists look it up.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    public class SærtjenesteLegemiddelbehandling_2020 : RegelBase, IRegelSærtjeneste
    {
        public Guid Id
        {
            get
            {
                return new Guid("5E140015-24B9-4A1D-A78F-8C83D7301EB1");
            }
        }

        public string Beskrivelse
        {
            get
            {
                return "Regel for opprettelse av Særtjenester basert på Episoder som inneholder informasjon om legemiddelbehandling";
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
                return new DateTime(2021, 1, 31);
            }
        }

        public SærtjenesteLegemiddelbehandling_2020()
        { }

        public SærtjenesteLegemiddelbehandling_2020(int sekvensnummer) : base(sekvensnummer) { }

        public void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenester, List<Opphold> opphold, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // This is a deferred query, filtered again each time the Any calls below enumerate it;
            // if it yields nothing, no episode matches and nothing is created.
            var kodeUnntak = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "Legemiddelbehandling");

            foreach (var episode in episoder)
            {
                var erTreMåneder = false;
                var harTakst = false;

                if (episode.Prosedyrer != null)
                {
                    // True if any code value on any procedure equals a configured code; for
                    // example, codes [X, Y] on one procedure and a configured Y give true.
                    erTreMåneder = episode.Prosedyrer.Any(k => kodeUnntak.Any(u => k.Koder.Any(p => p.Verdi == u.Kode)));
                }

                if (episode.Kontakt != null && episode.Kontakt.Takster != null)
                {
                    harTakst = episode.Kontakt.Takster.Any(k => kodeUnntak.Any(u => k.Takstnummer == u.Kode));
                }

                if (erTreMåneder || harTakst)
                {
                    var særtjeneste = new Særtjeneste();
                    særtjeneste.Pasient = episode.Pasient;
                    særtjeneste.STG = new STG();

                    var episodeSærtjenesteKobling = new EpisodeSærtjenesteKobling()
                    {
                        Episode = episode,
                        Særtjenestetype = 5,
                        Særtjeneste_Id = særtjeneste.Id
                    };

                    // The link list is created on first use, so an episode without earlier links
                    // can still be linked; links already there are kept.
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

/*
 * Creates one særtjeneste for each episode whose procedure codes or contact takster match a code
 * in the user configuration's exception list of type "Samarbeidsaktiviteter", and links it back to
 * the episode. The new særtjeneste is appended to the shared særtjenester list. The episode gets
 * an EpisodeSærtjenesteKobling holding the særtjeneste's Id, so later rules can pair the two by
 * that Id. Of the episodes, only their link lists are changed; the opphold list and the logger are
 * not used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Logg;

namespace SYLAVEL.Regler
{
    public class SærtjenesteSamarbeidsaktiviteter : RegelBase, IRegelSærtjeneste
    {
        public Guid Id => new Guid("30735C90-6AB0-448D-B3FA-A28B39938989");

        public string Beskrivelse => "Regel for opprettelse av Særtjenester basert på Episoder som inneholder informasjon om ulike samarbeidsaktiviteter";

        public DateTime GyldigFraDato => new DateTime(2020, 1, 1);

        public DateTime GyldigTilDato => new DateTime(2021, 12, 31);

        public SærtjenesteSamarbeidsaktiviteter() : base() { }

        public SærtjenesteSamarbeidsaktiviteter(int sekvensnummer) : base(sekvensnummer) { }

        public void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenester, List<Opphold> opphold, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // This is a deferred query, so it is filtered again on each Any call below. An empty
            // or unmatched list simply produces no særtjenester.
            var kodeUnntak = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "Samarbeidsaktiviteter");

            foreach (Episode episode in episoder)
            {
                var tilhørerUnntak = false;
                if(episode.Prosedyrer != null)
                {
                    // A procedure matches when any of its Koder has a Verdi equal to an exception
                    // Kode.
                    tilhørerUnntak = episode.Prosedyrer.Any(k => kodeUnntak.Any(u => k.Koder.Any(p => p.Verdi == u.Kode)));   
                }

                var tilhørerUnntakTemp = false;
                if (episode.Kontakt?.Takster != null)
                {
                    tilhørerUnntakTemp = episode.Kontakt.Takster.Any(k => kodeUnntak.Any(u => k.Takstnummer == u.Kode));
                }

                // Either kind of match produces exactly one særtjeneste, however many codes
                // matched.
                if (tilhørerUnntak || tilhørerUnntakTemp)
                {
                    Særtjeneste særtjeneste = new Særtjeneste
                    {
                        Pasient = episode.Pasient,
                        STG = new STG()
                    };
                    EpisodeSærtjenesteKobling epsærtj = new EpisodeSærtjenesteKobling
                    {
                        Episode = episode,
                        Særtjenestetype = 7,
                        Særtjeneste_Id = særtjeneste.Id
                    };
                    if (episode.EpisodeSærtjenesteKoblinger == null)
                    {
                        episode.EpisodeSærtjenesteKoblinger = new List<EpisodeSærtjenesteKobling>();
                    }
                    episode.EpisodeSærtjenesteKoblinger.Add(epsærtj);

                    særtjenester.Add(særtjeneste);
                }
            }
        }
    }
}

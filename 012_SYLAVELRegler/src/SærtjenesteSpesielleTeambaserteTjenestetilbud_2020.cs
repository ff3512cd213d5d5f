/*
 * Scans every episode for procedure codes or contact takster listed under the "Spesielle
 * teamtjenestetilbud" exception type in the user configuration, and for each hit builds a
 * særtjeneste for that episode's patient. The særtjeneste goes into the shared særtjenester list.
 * The episode gets an EpisodeSærtjenesteKobling with Særtjenestetype 3 holding the særtjeneste's
 * Id, and that Id is the only tie between the two objects. The opphold list and the logger take no
 * part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Logg;

namespace SYLAVEL.Regler
{
    public class SærtjenesteSpesielleTeambaserteTjenestetilbud_2020 : RegelBase, IRegelSærtjeneste
    {
        public Guid Id => new Guid("8D12F40A-7CCF-453B-8070-99598AC8AE6C");

        public string Beskrivelse => "Regel for opprettelse av Særtjenester basert på Episoder som inneholder informasjon om spesielle teambaserte tjenestetilbud";

        public DateTime GyldigFraDato => new DateTime(2020, 1, 1);

        public DateTime GyldigTilDato => new DateTime(2021, 1, 31);

        public SærtjenesteSpesielleTeambaserteTjenestetilbud_2020() : base() { }

        public SærtjenesteSpesielleTeambaserteTjenestetilbud_2020(int sekvensnummer) : base(sekvensnummer) { }

        public void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenester, List<Opphold> opphold, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // The filter runs lazily on every use, and if no configured code has this type, no
            // episode can match.
            var kodeUnntak = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "Spesielle teamtjenestetilbud");

            foreach (Episode episode in episoder)
            {
                var tilhørerUnntak = false;
                if (episode.Prosedyrer != null)
                {
                    tilhørerUnntak = episode.Prosedyrer.Any(k => kodeUnntak.Any(u => k.Koder.Any(p => p.Verdi == u.Kode)));
                }

                var tilhørerUnntakTemp = false;
                if (episode.Kontakt != null && episode.Kontakt.Takster != null)
                {
                    // Takster match on Takstnummer alone, against the same exception codes that
                    // procedure Verdi values are compared with.
                    tilhørerUnntakTemp = episode.Kontakt.Takster.Any(k => kodeUnntak.Any(u => k.Takstnummer == u.Kode));
                }

                // An episode with both a procedure match and a takst match still gets just one
                // særtjeneste.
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
                        Særtjenestetype = 3,
                        Særtjeneste_Id = særtjeneste.Id
                    };

                    // The link list is created on first use, so an episode that never matches
                    // keeps a null list.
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

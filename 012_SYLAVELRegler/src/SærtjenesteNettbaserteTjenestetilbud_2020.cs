/*
 * Creates a særtjeneste for each episode whose procedure codes or contact takst numbers include a
 * code from the exception list of type "Nettbaserte tjenestetilbud". The new særtjeneste gets the
 * episode's patient and a new STG. An EpisodeSærtjenesteKobling with type 4 and the særtjeneste's
 * Id is added to the episode, and the episode's link list is created when absent. The særtjeneste
 * is appended to the shared list, where later rules match it to this episode by its Id.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    public class SærtjenesteNettbaserteTjenestetilbud_2020 : RegelBase, IRegelSærtjeneste
    {
        public Guid Id
        {
            get
            {
                return new Guid("8074188E-0310-45E3-80CA-92DCB4DC2146");
            }
        }

        public string Beskrivelse
        {
            get
            {
                return "Regel for opprettelse av Særtjenester basert på Episoder som inneholder informasjon om nettbaserte tjenestetilbud";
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

        public SærtjenesteNettbaserteTjenestetilbud_2020()
        { }

        public SærtjenesteNettbaserteTjenestetilbud_2020(int sekvensnummer) : base(sekvensnummer) { }

        public void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenester, List<Opphold> opphold, Konfigurasjon konfigurasjon, ILogger logger)
        {
            var kodeUnntak = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "Nettbaserte tjenestetilbud");

            foreach (var episode in episoder)
            {
                var prosedyrekodeNettbaserteTjenestetilbud = false;
                var taksttallNettbaserteTjenestetilbud = false;

                if (episode.Prosedyrer != null)
                {
                    prosedyrekodeNettbaserteTjenestetilbud = episode.Prosedyrer.Any(k => kodeUnntak.Any(u => k.Koder.Any(p => p.Verdi == u.Kode)));
                }

                if (episode.Kontakt != null && episode.Kontakt.Takster != null)
                {
                    // Only Takstnummer is compared; for example, a contact with takster [T1, T2]
                    // and a configured T2 sets the flag.
                    taksttallNettbaserteTjenestetilbud = episode.Kontakt.Takster.Any(k => kodeUnntak.Any(u => k.Takstnummer == u.Kode));
                }

                // Several matching codes on one episode still produce just one særtjeneste.
                if (prosedyrekodeNettbaserteTjenestetilbud || taksttallNettbaserteTjenestetilbud)
                {
                    var særtjeneste = new Særtjeneste();
                    særtjeneste.Pasient = episode.Pasient;
                    særtjeneste.STG = new STG();

                    // The type 4 stored here is what the procedure list rule later reads back when
                    // it decides which procedure codes to keep.
                    var episodeSærtjenesteType = new EpisodeSærtjenesteKobling()
                    {
                        Episode = episode,
                        Særtjenestetype = 4,
                        Særtjeneste_Id = særtjeneste.Id
                    };

                    if (episode.EpisodeSærtjenesteKoblinger == null)
                    {
                        episode.EpisodeSærtjenesteKoblinger = new List<EpisodeSærtjenesteKobling>();
                    }

                    episode.EpisodeSærtjenesteKoblinger.Add(episodeSærtjenesteType);
                    særtjenester.Add(særtjeneste);
                }
            }
        }
    }
}

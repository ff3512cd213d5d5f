/*
 * Creates a new special service for each episode that has a procedure code or a tariff number
 * listed in the configuration's exceptions of type "Nettbaserte tjenestetilbud". The new service
 * gets the episode's patient and an empty STG. It is tied to the episode through an
 * EpisodeSærtjenesteKobling added to the episode's link list. It is also appended to the shared
 * list of special services, so rules that receive that list afterwards process it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
namespace SYLAVEL.Regler {
    public class SærtjenesteNettbaserteTjenestetilbud : RegelBase, IRegelSærtjeneste
    {
        public Guid Id
        {
            get { return new Guid("C76D7C99-FAE6-4AC2-BF5E-1A43298D9A6F"); }
        }

        public string Beskrivelse
        {
            get { return "Regel for opprettelse av Særtjenester basert på Episoder som inneholder informasjon om nettbaserte tjenestetilbud"; }
        }

        public DateTime GyldigFraDato
        {
            get { return new DateTime(2017, 01, 01); }
        }

        public DateTime GyldigTilDato
        {
            get { return new DateTime(2019, 01, 31); }
        }

        #region Constructors

        public SærtjenesteNettbaserteTjenestetilbud()
        { }

        public SærtjenesteNettbaserteTjenestetilbud(int sekvensnummer)
            : base(sekvensnummer)
        { }

        #endregion 

        public void Utfør(List<Episode> episoder, List<Model.Særtjeneste> særtjenester, List<Opphold> opphold, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // The filter is a deferred query, evaluated again inside each Any call below.
            var kodeUnntak = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "Nettbaserte tjenestetilbud");

            foreach (var episode in episoder)
            {
                bool harNettbaseret = false;
                // Sjekk koder
                if (episode.Prosedyrer != null)
                {
                    // A procedure matches when any of its code values equals an exception code.
                    harNettbaseret = episode.Prosedyrer.Any(k => kodeUnntak.Any(u => k.Koder.Any(p => p.Verdi == u.Kode)));
                }

                // Sjekk takster
                bool harNettbaserteTakster = false;
                if (episode.Kontakt != null && episode.Kontakt.Takster != null)
                {
                    harNettbaserteTakster = episode.Kontakt.Takster.Any(k => kodeUnntak.Any(u => k.Takstnummer == u.Kode));
                }

                // hvis nettbasert (kode eller takst), opprett tellende særtjeneste og legg til koblingstabell
                if (harNettbaseret || harNettbaserteTakster)
                {
                    // One service is created per matching episode, however many codes or tariffs
                    // match.
                    Model.Særtjeneste særtjeneste = new Model.Særtjeneste { Pasient = episode.Pasient, STG = new STG() };

                    EpisodeSærtjenesteKobling episodeSærtjenesteKobling = new EpisodeSærtjenesteKobling()
                    {
                        Episode = episode,
                        Særtjenestetype = 4,
                        Særtjeneste_Id = særtjeneste.Id
                    };

                    // Creating the list makes the episode pass the EpisodeSærtjenesteKoblinger !=
                    // null filter used in SærtjenesteGruppering and
                    // SærtjenesteEgenskapstilordning.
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

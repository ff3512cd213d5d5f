/*
 * Scans each episode for either of two home dialysis procedure codes and, on a match, creates one
 * new Særtjeneste for the episode's patient with a fresh STG. It appends the service to the shared
 * særtjenester list and records on the episode a link of type 2 that holds the service's Id. The
 * procedure-list rule further down looks a service up through these links and uses type 2 to keep
 * these two codes, so it only finds services that this rule has already linked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Logg;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Regelklasse for opprettelse av særtjenester av type hjemmebasert dialyse.
    /// </summary>
    public class SærtjenesteHjemmebasertDialyse : RegelBase, IRegelSærtjeneste
    {
        private  const string HjemmebasertPeritonealdialyse = "A0093";
        private const string HjemmebasertHemodialyse = "A0094";

        /// <summary>
        /// Id til regelen
        /// </summary>
        public Guid Id
        {
            get
            {
                return new Guid("4392F020-EDF6-482D-A22F-AE8737A38867");
            }
        }

        /// <summary>
        /// Beskrivelse av hva regelen gjør
        /// </summary>
        public string Beskrivelse
        {
            get
            {
                return "Regel for opprettelse av Særtjenester basert på Episoder som inneholder informasjon om hjemmebasert dialyse";
            }
        }

        /// <summary>
        /// Dato for første gyldighet
        /// </summary>
        public DateTime GyldigFraDato
        {
            get { return new DateTime(2014, 1, 1); }
        }

        /// <summary>
        /// Dato for siste gyldighet
        /// </summary>
        public DateTime GyldigTilDato
        {
            get { return new DateTime(2019, 12, 31); }
        }
        

        /// <summary>
        /// Konstruktør
        /// </summary>
        public SærtjenesteHjemmebasertDialyse() : base()
        {
        }

        /// <summary>
        /// Konstruktør som sette sekvensnummer i base klassen
        /// </summary>
        /// <param name="sekvensnummer"></param>
        public SærtjenesteHjemmebasertDialyse(int sekvensnummer) : base(sekvensnummer)
        {
        }

        /// <summary>
        /// Utfører logkken
        /// </summary>
        /// <param name="episoder"></param>
        /// <param name="særtjenester"></param>
        /// <param name="opphold"></param>
        /// <param name="konfigurasjon"></param>
        /// <param name="logger"></param>
        public void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenester, List<Opphold> opphold, SYLAVEL.Model.Konfigurasjon.Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var episode in episoder)
            {
                if (episode.Prosedyrer != null)
                {
                    // Flattens the code values of every procedure and needs just one hit; an
                    // episode carrying both A0093 and A0094, or one of them twice, still yields a
                    // single service.
                    if (episode.Prosedyrer.SelectMany(p => p.Koder.Select(q => q.Verdi)).Any(p => p == HjemmebasertPeritonealdialyse || p == HjemmebasertHemodialyse))
                    {
                        var særtjeneste = new Særtjeneste() { Pasient = episode.Pasient, STG = new SYLAVEL.Model.Konfigurasjon.STG() };

                        // The link takes the service's Id as read at this point; the
                        // procedure-list rule matches services to episodes on this value.
                        var epidsærtjenesteKobling = new EpisodeSærtjenesteKobling()
                        {
                            Episode = episode,
                            Særtjenestetype = 2,
                            Særtjeneste_Id = særtjeneste.Id
                        };

                        // Created only when missing, so links already added by other rules stay on
                        // the episode.
                        if (episode.EpisodeSærtjenesteKoblinger == null)
                        {
                            episode.EpisodeSærtjenesteKoblinger = new List<EpisodeSærtjenesteKobling>();
                        }

                        episode.EpisodeSærtjenesteKoblinger.Add(epidsærtjenesteKobling);
                        // The new service is appended to the caller's list, so it is visible to
                        // rules that run after this one.
                        særtjenester.Add(særtjeneste);
                    }
                }
            }
        }
        

    }
}

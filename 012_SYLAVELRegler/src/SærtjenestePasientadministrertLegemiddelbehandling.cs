using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Logg;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Regelklasse for bygging av særtjenester av typen pasientadministrert legemiddelbehandling (PAL)
    /// </summary>
    public class SærtjenestePasientadministrertLegemiddelbehandling : RegelBase, IRegelSærtjeneste
    {
        /// <summary>
        /// Procedure code that marks an episode as patient-administered medication; it is matched
        /// by exact, case-sensitive string equality.
        /// </summary>
        private const string UtstedelseAvHreseptPåLegemiddel = "WL000";

        /// <summary>
        /// Id til regelen
        /// </summary>
        public Guid Id
        {
            get
            {
                return new Guid("41BB4AF8-D786-41CE-BC6E-9020B479DE78");
            }
        }

        /// <summary>
        /// Beskrivelse av hva regelen gjør
        /// </summary>
        public string Beskrivelse
        {
            get
            {
                return "Regel for å evaluere om en episode inneholder informasjon om pasientadministrert legemiddelbehandling";
            }
        }

        

        /// <summary>
        /// Konstruktør
        /// </summary>
        public SærtjenestePasientadministrertLegemiddelbehandling() : base()
        {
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
        /// Konstruktør som setter sekvensnummer i basen
        /// </summary>
        /// <param name="sekvensnummer"></param>
        public SærtjenestePasientadministrertLegemiddelbehandling(int sekvensnummer) : base(sekvensnummer)
        {
        }

        /// <summary>
        ///  Utfører logikken, evaluerer prwosedyrekoder som er i episodeobjektet
        /// </summary>
        /// <param name="episoder"></param>
        /// <param name="særtjenester"></param>
        /// <param name="opphold"></param>
        /// <param name="konfigurasjon"></param>
        /// <param name="logger"></param>
        public void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenester, List<Opphold> opphold, SYLAVEL.Model.Konfigurasjon.Konfigurasjon konfigurasjon, ILogger logger)
        {
            // Creates one special-service record for each episode carrying the code, even when the
            // code appears several times in it.
            foreach (var episode in episoder)
            {
                if (episode.Prosedyrer == null)
                    continue;
                // This assumes every procedure has a non-null Koder list, since a null list throws
                // here.
                if (!episode.Prosedyrer.SelectMany(p => p.Koder.Select(q => q.Verdi)).Any(p => p == UtstedelseAvHreseptPåLegemiddel))
                    continue;
                
                
                var særtjeneste = new Særtjeneste() {Pasient = episode.Pasient, STG = new SYLAVEL.Model.Konfigurasjon.STG()};
                // Type 1 tells the procedure list rule to keep the prescription code for this
                // record and drop the dialysis codes.
                var epidsærtjenesteKobling = new EpisodeSærtjenesteKobling()
                    {
                        Episode = episode,
                        Særtjenestetype = 1,
                        Særtjeneste_Id =  særtjeneste.Id
                    };
                // The link list is created lazily because later rules index only episodes whose
                // link list is non-null.
                if(episode.EpisodeSærtjenesteKoblinger == null)
                {
                    episode.EpisodeSærtjenesteKoblinger = new List<EpisodeSærtjenesteKobling>();
                }
                episode.EpisodeSærtjenesteKoblinger.Add(epidsærtjenesteKobling);
                // The record and its link are added together, so each new record can be found from
                // its episode by Id.
                særtjenester.Add(særtjeneste);
            }
        }
    }
}

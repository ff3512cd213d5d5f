using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Regel for opprettelse av Særtjenester basert på lysbehandling
    /// </summary>
    public class SærtjenesteLysbehandling_2024 : RegelBase, IRegelSærtjeneste
    {
        #region IRegel Members

        public Guid Id => new Guid("1561F9A3-F1DE-4E39-8F8D-6E2AF635BA22");

        public string Beskrivelse => "Regel for opprettelse av Særtjenester basert på lysbehandling";

        public DateTime GyldigFraDato => new DateTime(2024, 1, 1);
        public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

        /// <summary>
        /// Konstruktør som tar imot et sekvensnummer dette brukes for å bestemme sorteringsrekkefølgen for reglene som skal utføres
        /// </summary>
        /// <param name="sekvensnummer">Int, sekvensnummer som benyttes ved utføring av reglen</param>
        public SærtjenesteLysbehandling_2024()
        {
        }
        public SærtjenesteLysbehandling_2024(int sekvensnummer) : base(sekvensnummer)
        {
        }
       
        /// <summary>
        /// Utfører regelen
        /// </summary>
        public void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenester, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (Episode episode in episoder)
            {
                // Skal egentlig ikke være noen episoder som ikke skal gis som særtjenester, men vi sjekker for sikkerhetsskyld
                if (episode.Resultat.ErGyldigForOpprettelseAvSærtjeneste)
                {

                    if (episode.Resultat.ErLysbehandling)
                    {
                        // Each qualifying episode gets its own special service, so one episode run
                        // twice would produce two records.
                        Særtjeneste særtjeneste = new Særtjeneste
                        {
                            Pasient = episode.Pasient,
                            STG = new STG()
                        };

                        // Særtjenestetype 8 marks this link as light therapy; the Id is read from
                        // the new service before it is added to the list.
                        EpisodeSærtjenesteKobling episodeSærtjenesteKobling = new EpisodeSærtjenesteKobling
                        {
                            Episode = episode,
                            Særtjenestetype = 8,
                            Særtjeneste_Id = særtjeneste.Id
                        };

                        // The link list is created on demand so episodes without earlier links can
                        // still be linked.
                        if (episode.EpisodeSærtjenesteKoblinger == null)
                        {
                            episode.EpisodeSærtjenesteKoblinger = new List<EpisodeSærtjenesteKobling>();
                        }

                        episode.EpisodeSærtjenesteKoblinger.Add(episodeSærtjenesteKobling);

                        særtjenester.Add(særtjeneste);
                    }
                    else
                    {
                        continue;
                    }
                }
            }
        }
        #endregion
    }

}

/*
 * Creates a new Særtjeneste for each episode whose procedure codes or contact Takstnummer values
 * match an exception code configured under Unntakstype "Legemiddelbehandling". The new Særtjeneste
 * is added to the caller's list and linked back to the episode through an
 * EpisodeSærtjenesteKobling with Særtjenestetype 5. Nothing is checked for earlier links or
 * entries, so each run creates new ones. At most one Særtjeneste is made per episode, however many
 * codes match.
 */
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Model;
using SYLAVEL.Logg;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Regel for opprettelse av Særtjenester basert på Episoder som inneholder informasjon om legemiddelbehandling
    /// </summary>
    public class SærtjenesteLegemiddelbehandling : RegelBase, IRegelSærtjeneste
    {
        #region IRegelSærtjeneste Members

        public Guid Id
        {
            get
            {
                return new Guid("AC95CEA8-251A-4B09-9063-E316EE033389");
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
                return new DateTime(2017, 1, 1);
            }
        }

        public DateTime GyldigTilDato
        {
            get
            {
                return new DateTime(2019, 1, 31);
            }
        }
        #endregion

        public SærtjenesteLegemiddelbehandling() : base()
        {
        }

        public SærtjenesteLegemiddelbehandling(int sekvensnummer) : base(sekvensnummer)
        {
        }


        public void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenester, List<Opphold> opphold,
            Konfigurasjon konfigurasjon, ILogger logger)
        {
            // Only entries with exactly this Unntakstype count. If there are none, no episode
            // matches and nothing is created.
            var unntakskoder = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "Legemiddelbehandling");

            foreach (Episode episode in episoder)
            {
                var harugyldigeProsedyrer = false;
                if (episode.Prosedyrer != null)
                {
                    // True when any code in any procedure equals any configured Kode, compared
                    // exactly.
                    harugyldigeProsedyrer = episode.Prosedyrer.Any(k => unntakskoder.Any(u => k.Koder.Any(p => p.Verdi == u.Kode)));
                }
                var harugyldigetakster = false;
                if (episode.Kontakt != null && episode.Kontakt.Takster != null)
                {
                    // An episode without a contact or takst list is judged on its procedures
                    // alone.
                    harugyldigetakster = episode.Kontakt.Takster.Any(k => unntakskoder.Any(u => k.Takstnummer == u.Kode));
                }
                if (harugyldigeProsedyrer || harugyldigetakster)
                {
                    Særtjeneste nySærtjeneste = new Særtjeneste()
                    {
                        Pasient = episode.Pasient,
                        STG = new STG()                        
                    };
                    EpisodeSærtjenesteKobling koblinga = new EpisodeSærtjenesteKobling()
                    {
                        Episode = episode,
                        Særtjenestetype = 5,
                        Særtjeneste_Id = nySærtjeneste.Id
                    };
                    // The link list is created on first use, so an episode that starts with none
                    // can still be linked.
                    if (episode.EpisodeSærtjenesteKoblinger == null)
                    {
                        episode.EpisodeSærtjenesteKoblinger = new List<EpisodeSærtjenesteKobling>();
                    }
                    episode.EpisodeSærtjenesteKoblinger.Add(koblinga);
                    // Added to the list passed in, so the caller sees the new entries after the
                    // call.
                    særtjenester.Add(nySærtjeneste);
                }
            }
        }
    }
}

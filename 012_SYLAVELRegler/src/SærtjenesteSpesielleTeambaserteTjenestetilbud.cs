/*
 * For each episode whose procedure codes or contact Takstnummer values equal an exception code
 * configured under Unntakstype "Spesielle teamtjenestetilbud", creates a new Særtjeneste carrying
 * the episode's Pasient and a new STG. It is appended to the caller's særtjenester list and tied
 * to the episode by an EpisodeSærtjenesteKobling with Særtjenestetype 3. One Særtjeneste is made
 * per matching episode, however many codes match, and links made by earlier runs are not checked.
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
    /// Regel for opprettelse av Særtjenester basert på Episoder som inneholder informasjon om spesielle teambaserte tjenestetilbud
    /// </summary>
    public class SærtjenesteSpesielleTeambaserteTjenestetilbud : RegelBase, IRegelSærtjeneste
    {
        #region IRegelSærtjeneste Members

        public Guid Id
        {
            get
            {
                return new Guid("5C29A9FC-9F56-462A-98EC-7E5F5E04BCCC");
            }
        }

        public string Beskrivelse
        {
            get
            {
                return "Regel for opprettelse av Særtjenester basert på Episoder som inneholder informasjon om spesielle teambaserte tjenestetilbud";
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


        public SærtjenesteSpesielleTeambaserteTjenestetilbud() : base()
        {
        }

        public SærtjenesteSpesielleTeambaserteTjenestetilbud(int sekvensnummer) : base(sekvensnummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenester, List<Opphold> opphold,
            Konfigurasjon konfigurasjon, ILogger logger)
        {
            // The text must match the configured Unntakstype exactly. If no entry has it, every
            // episode is passed over.
            var unntakskoder = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "Spesielle teamtjenestetilbud");

            foreach (Episode episode in episoder)
            {
                var harugyldigeProsedyrer = false;
                if (episode.Prosedyrer != null)
                {
                    // Example: a procedure with codes A and B matches when either A or B equals a
                    // configured Kode.
                    harugyldigeProsedyrer = episode.Prosedyrer.Any(k => unntakskoder.Any(u => k.Koder.Any(p => p.Verdi == u.Kode)));
                }

                var harugyldigetakster = false;
                if (episode.Kontakt != null && episode.Kontakt.Takster != null)
                {
                    // Takstnummer is compared to Kode with exact equality, so a difference in
                    // letter case prevents a match.
                    harugyldigetakster = episode.Kontakt.Takster.Any(k => unntakskoder.Any(u => k.Takstnummer == u.Kode));
                }
                if (harugyldigeProsedyrer || harugyldigetakster)
                {
                    Særtjeneste nySærtjeneste = new Særtjeneste()
                    {
                        Pasient = episode.Pasient,
                        STG = new STG()
                    };
                    EpisodeSærtjenesteKobling episodekobling = new EpisodeSærtjenesteKobling()
                    {
                        Episode = episode,
                        Særtjenestetype = 3,
                        Særtjeneste_Id = nySærtjeneste.Id
                    };
                    // Create the list when it is missing, so the Add below has a target.
                    if (episode.EpisodeSærtjenesteKoblinger == null)
                    {
                        episode.EpisodeSærtjenesteKoblinger = new List<EpisodeSærtjenesteKobling>();
                    }
                    episode.EpisodeSærtjenesteKoblinger.Add(episodekobling);
                    // The new object enters the shared list only when the episode matched, one
                    // entry per matching episode.
                    særtjenester.Add(nySærtjeneste);

                }
            }
        }
    }
}

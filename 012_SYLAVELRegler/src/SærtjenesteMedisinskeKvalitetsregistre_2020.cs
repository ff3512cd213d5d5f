/*
 * Matches each episode against exception list entries of the type for procedure codes that reflect
 * registration in medical quality registers, checking both procedure code values and contact takst
 * numbers. A matching episode gets one new særtjeneste with its patient and a new STG. An
 * EpisodeSærtjenesteKobling holding type 6 and the særtjeneste's Id links the two. Særtjenester
 * are appended to the shared list and links are appended to the episode, where the list-building
 * rules find them through the særtjeneste Id.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    public class SærtjenesteMedisinskeKvalitetsregistre_2020 : RegelBase, IRegelSærtjeneste
    {
        public Guid Id
        {
            get
            {
                return new Guid("8FE9947B-6A13-4E9D-9E85-7B5D622D430B");
            }
        }

        public string Beskrivelse
        {
            get
            {
                return "Regel for opprettelse av Særtjenester basert på Episoder som inneholder informasjon om medisinske kvalitetsregistre";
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
                return new DateTime(2021, 12, 31);
            }
        }

        public SærtjenesteMedisinskeKvalitetsregistre_2020()
        { }

        public SærtjenesteMedisinskeKvalitetsregistre_2020(int sekvensnummer) : base(sekvensnummer) { }

        public void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenester, List<Opphold> opphold, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // String == is ordinal and case-sensitive, so this text must match the configured
            // Unntakstype exactly, or no code is selected.
            var kodeUnntak = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "Prosedyrekoder som reflekterer registrering i medisinske kvalitetsregistre");

            foreach (var episode in episoder)
            {
                var prosedyrekodeIMedisinskeKvalitetsregistre = false;
                var taksttallIMedisinskeKvalitetsregistre = false;

                if (episode.Prosedyrer != null)
                {
                    prosedyrekodeIMedisinskeKvalitetsregistre = episode.Prosedyrer.Any(k => kodeUnntak.Any(u => k.Koder.Any(p => p.Verdi == u.Kode)));
                }

                // The ?. operator yields null when Kontakt is null, so a missing contact or a
                // missing takst list leaves the flag false instead of throwing.
                if (episode.Kontakt?.Takster != null)
                {
                    taksttallIMedisinskeKvalitetsregistre = episode.Kontakt.Takster.Any(k => kodeUnntak.Any(u => k.Takstnummer == u.Kode));
                }

                // Either source is enough, and several matching codes on one episode still produce
                // only one særtjeneste.
                if (prosedyrekodeIMedisinskeKvalitetsregistre || taksttallIMedisinskeKvalitetsregistre)
                {
                    var særtjeneste = new Særtjeneste();
                    særtjeneste.Pasient = episode.Pasient;
                    særtjeneste.STG = new STG();

                    var episodeSærtjenesteKobling = new EpisodeSærtjenesteKobling()
                    {
                        Episode = episode,
                        Særtjenestetype = 6,
                        Særtjeneste_Id = særtjeneste.Id
                    };

                    // Links that other rules already added stay in place, so one episode can carry
                    // several særtjenester of different types.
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

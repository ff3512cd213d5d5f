/*
 * Creates a new Særtjeneste for each episode that has a matching code and links it back to that
 * episode. A match is a procedure code or Kontakt takst number equal to a code in the user
 * configuration's exception list of the medisinske kvalitetsregistre type. Each new service is
 * appended to the shared særtjenester list. Its link is added to the episode's
 * EpisodeSærtjenesteKoblinger, which is created first when null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Klasse for opprettelse av særtjenester for med medisinske kvalitetsregistere.
    /// </summary>
    /// <seealso cref="SYLAVEL.Regler.RegelBase" />
    /// <seealso cref="SYLAVEL.Regler.IRegelSærtjeneste" />
    /// <seealso cref="SYLAVEL.Regler.IRegel" />
    public class SærtjenesteMedisinskeKvalitetsregistre : RegelBase, IRegelSærtjeneste
    {
        public Guid Id => new Guid("0BC9F6B4-45D9-48F8-BCF3-4CCC718805A1");
        public string Beskrivelse => "Regel for opprettelse av Særtjenester basert på Episoder som inneholder informasjon om medisinske kvalitetsregistre";
        public DateTime GyldigFraDato => new DateTime(2019, 1, 1);
        public DateTime GyldigTilDato => new DateTime(2019, 12, 31);

        public SærtjenesteMedisinskeKvalitetsregistre()
        {
        }

        public SærtjenesteMedisinskeKvalitetsregistre(int sekvensnummer) : base(sekvensnummer)
        {
        }

        // CSharpier-ignore-start
        public void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenester, List<Opphold> opphold, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // Where is lazy, so the filter runs again inside each Any below; if no entry has this
            // Unntakstype, no episode matches and nothing is created.
            var kodeUnntak = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "Prosedyrekoder som reflekterer registrering i medisinske kvalitetsregistre");
            foreach (var e in episoder)
            {
                var prosedyreFunnet = false;
                if (e.Prosedyrer != null)
                {
                    // This is true when any code of any procedure equals the Kode of an exception
                    // entry.
                    prosedyreFunnet = e.Prosedyrer.Any(k => kodeUnntak.Any(u => k.Koder.Any(p => p.Verdi == u.Kode)));
                }

                var takstFunnet = false;
                if (e.Kontakt?.Takster != null)
                {
                    // Takst numbers are compared with the same Kode values as the procedure codes.
                    takstFunnet = e.Kontakt.Takster.Any(k => kodeUnntak.Any(u => k.Takstnummer == u.Kode));
                }

                // A match in both places still gives only one Særtjeneste for the episode.
                if (prosedyreFunnet || takstFunnet)
                {
                    Særtjeneste særtjeneste = new Særtjeneste();
                    særtjeneste.Pasient = e.Pasient;
                    særtjeneste.STG = new STG();

                    var episodesærtjenestekobling = new EpisodeSærtjenesteKobling();
                    episodesærtjenestekobling.Episode = e;
                    episodesærtjenestekobling.Særtjenestetype = 6;
                    // The link stores the Id that the new Særtjeneste has at this point.
                    episodesærtjenestekobling.Særtjeneste_Id = særtjeneste.Id;

                    if (e.EpisodeSærtjenesteKoblinger == null)
                    {
                        e.EpisodeSærtjenesteKoblinger = new List<EpisodeSærtjenesteKobling>();
                    }

                    e.EpisodeSærtjenesteKoblinger.Add(episodesærtjenestekobling);
                    særtjenester.Add(særtjeneste);
                }
            }
        }
        // CSharpier-ignore-end
    }
}

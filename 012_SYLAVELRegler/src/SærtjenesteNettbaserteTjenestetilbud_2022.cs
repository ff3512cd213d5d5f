using SYLAVEL.Logg;
using SYLAVEL.Model;
using static SYLAVEL.Model.Enums;
using SYLAVEL.Model.Konfigurasjon;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Regel for opprettelse av Særtjenester basert på Episoder som inneholder informasjon om nettbaserte tjenestetilbud
    /// </summary>
    public class SærtjenesteNettbaserteTjenestetilbud_2022 : RegelBase, IRegelSærtjeneste
    {
        /// <inheritdoc cref="IRegel.Id" />
        public System.Guid Id { get { return new System.Guid("EAFAB1A1-443D-4C69-BD0A-D23709D38931"); } }

        /// <inheritdoc cref="IRegel.Beskrivelse" />
        public string Beskrivelse { get { return "Regel for opprettelse av Særtjenester basert på Episoder som inneholder informasjon om nettbaserte tjenestetilbud"; } }

        /// <inheritdoc cref="IRegel.GyldigFraDato" />
        public System.DateTime GyldigFraDato { get { return new System.DateTime(2022, 1, 1); } }

        /// <inheritdoc cref="IRegel.GyldigTilDato" />
        public System.DateTime GyldigTilDato { get { return new System.DateTime(2099, 1, 31); } }

        public SærtjenesteNettbaserteTjenestetilbud_2022() { }

        /// <inheritdoc cref="RegelBase.RegelBase" />
        public SærtjenesteNettbaserteTjenestetilbud_2022(int sekvensnummer) : base(sekvensnummer) { }

        /// <inheritdoc cref="IRegelSærtjeneste.Utfør(List{Episode}, List{Særtjeneste}, List{Opphold}, Konfigurasjon, ILogger)" />
        public void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenester, List<Opphold> opphold, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // Only exception entries with this exact Unntakstype are used. The deferred query is
            // re-enumerated for every comparison in the loop.
            var kodeUnntak = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "Nettbaserte tjenestetilbud");
            foreach (var episode in episoder)
            {
                // Episodes marked as not valid for Særtjeneste creation produce nothing.
                if (!episode.Resultat.ErGyldigForOpprettelseAvSærtjeneste) { continue; }

                // True when any code Verdi on any procedure equals the Kode of a selected
                // exception entry. A null procedure list gives false.
                var harProsedyreMedNettbasertTjenestetilbud = episode.Prosedyrer != null && episode.Prosedyrer.Any(k => kodeUnntak.Any(u => k.Koder.Any(p => p.Verdi == u.Kode)));

                // Kontakt and its Takster are each checked for null before tariff numbers are
                // compared against the exception codes.
                var harTaksterKnyttetTilNettbasertTjenestetilbud = episode.Kontakt != null && episode.Kontakt.Takster != null && episode.Kontakt.Takster.Any(k => kodeUnntak.Any(u => k.Takstnummer == u.Kode));

                // Either source is enough, and the episode still gets only one Særtjeneste when
                // both match.
                if (harProsedyreMedNettbasertTjenestetilbud || harTaksterKnyttetTilNettbasertTjenestetilbud)
                {
                    var sk = new Særtjeneste()
                    {
                        Pasient = episode.Pasient,
                        STG = new Model.Konfigurasjon.STG()
                    };

                    // The link records the Særtjeneste's Id as read after construction, so the
                    // episode and the output list entry refer to the same service.
                    var episodeSærtjenesteKobling = new EpisodeSærtjenesteKobling()
                    {
                        Episode = episode,
                        Særtjenestetype = (int)SærtjenesteType.NettbaserteTjenestetilbud,
                        Særtjeneste_Id = sk.Id
                    };

                    // The list is created the first time this episode receives a link.
                    if (episode.EpisodeSærtjenesteKoblinger == null)
                    {
                        episode.EpisodeSærtjenesteKoblinger = new List<EpisodeSærtjenesteKobling>();
                    }
                    episode.EpisodeSærtjenesteKoblinger.Add(episodeSærtjenesteKobling);

                    særtjenester.Add(sk);
                }
            }
        }
    }
}

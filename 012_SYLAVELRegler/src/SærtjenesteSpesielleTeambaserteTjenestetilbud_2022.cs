using SYLAVEL.Logg;
using SYLAVEL.Model;
using static SYLAVEL.Model.Enums;
using SYLAVEL.Model.Konfigurasjon;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Regel for opprettelse av Særtjenester basert på Episoder som inneholder informasjon om spesielle teambaserte tjenestetilbud
    /// </summary>
    public class SærtjenesteSpesielleTeambaserteTjenestetilbud_2022 : RegelBase, IRegelSærtjeneste
    {
        /// <inheritdoc cref="IRegel.Id" />
        public System.Guid Id { get { return new System.Guid("DC1B332B-D40F-49DD-8E0B-8761FD344A7C"); } }

        /// <inheritdoc cref="IRegel.Beskrivelse" />
        public string Beskrivelse { get { return "Regel for opprettelse av Særtjenester basert på Episoder som inneholder informasjon om spesielle teambaserte tjenestetilbud"; } }

        /// <inheritdoc cref="IRegel.GyldigFraDato" />
        public System.DateTime GyldigFraDato { get { return new System.DateTime(2022, 1, 1); } }

        /// <inheritdoc cref="IRegel.GyldigTilDato" />
        public System.DateTime GyldigTilDato { get { return new System.DateTime(2099, 1, 31); } }

        public SærtjenesteSpesielleTeambaserteTjenestetilbud_2022() { }

        /// <inheritdoc cref="RegelBase.RegelBase" />
        public SærtjenesteSpesielleTeambaserteTjenestetilbud_2022(int sekvensnummer) : base(sekvensnummer) { }

        /// <inheritdoc cref="IRegelSærtjeneste.Utfør(List{Episode}, List{Særtjeneste}, List{Opphold}, Konfigurasjon, ILogger)" />
        public void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenester, List<Opphold> opphold, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // Only entries with this exact Unntakstype are considered. Because Where is deferred,
            // the filter runs again each time the query is enumerated below.
            var kodeUnntak = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "Spesielle teamtjenestetilbud");
            foreach (var episode in episoder)
            {
                // Episodes flagged as not valid for Særtjeneste creation are passed over.
                if (!episode.Resultat.ErGyldigForOpprettelseAvSærtjeneste) { continue; }

                // True if any procedure carries a code whose Verdi equals any selected exception
                // Kode. A null procedure list yields false.
                var harProsedyreMedSpesieltTeamtjenestetilbud = episode.Prosedyrer != null && episode.Prosedyrer.Any(k => kodeUnntak.Any(u => k.Koder.Any(p => p.Verdi == u.Kode)));

                // Both Kontakt and Takster must be present before a tariff's Takstnummer is
                // compared with the exception codes.
                var harTaksterKnyttetTilSpesieltTeamtjenestetilbud = episode.Kontakt != null && episode.Kontakt.Takster != null && episode.Kontakt.Takster.Any(k => kodeUnntak.Any(u => k.Takstnummer == u.Kode));

                // One Særtjeneste per qualifying episode, regardless of how many procedures and
                // tariffs match.
                if (harProsedyreMedSpesieltTeamtjenestetilbud || harTaksterKnyttetTilSpesieltTeamtjenestetilbud)
                {
                    var sk = new Særtjeneste()
                    {
                        Pasient = episode.Pasient,
                        STG = new Model.Konfigurasjon.STG()
                    };

                    // The link stores sk.Id as it stands after construction, tying the episode to
                    // the Særtjeneste added to the output list.
                    var episodeSærtjenesteKobling = new EpisodeSærtjenesteKobling()
                    {
                        Episode = episode,
                        Særtjenestetype = (int)SærtjenesteType.SpesielleTeamtjenesteTilbud,
                        Særtjeneste_Id = sk.Id
                    };

                    // The link list is allocated only when this episode gets its first link.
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

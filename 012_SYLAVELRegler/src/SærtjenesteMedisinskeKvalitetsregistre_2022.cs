/*
 * Creates a Særtjeneste of type MedisinskeKvalitetsregistre for each eligible Episode whose
 * procedure codes or contact tariff numbers match a configured exception code of the
 * medical-quality-register kind. Utfør reads the matching exception entries from the user
 * configuration and walks the episodes once. For each match it appends the new Særtjeneste to the
 * caller's list and attaches an EpisodeSærtjenesteKobling to the episode, so both sides refer to
 * the same Særtjeneste Id.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using static SYLAVEL.Model.Enums;
using SYLAVEL.Model.Konfigurasjon;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Regel for opprettelse av Særtjenester basert på Episoder som inneholder informasjon om medisinske kvalitetsregistre
    /// </summary>
    public class SærtjenesteMedisinskeKvalitetsregistre_2022 : RegelBase, IRegelSærtjeneste
    {
        /// <inheritdoc cref="IRegel.Id" />
        public System.Guid Id { get { return new System.Guid("9E9B88C6-511D-4775-A661-A46A2A57EB0D"); } }

        /// <inheritdoc cref="IRegel.Beskrivelse" />
        public string Beskrivelse { get { return "Regel for opprettelse av Særtjenester basert på Episoder som inneholder informasjon om medisinske kvalitetsregistre"; } }

        /// <inheritdoc cref="IRegel.GyldigFraDato" />
        public System.DateTime GyldigFraDato { get { return new System.DateTime(2022, 1, 1); } }

        /// <inheritdoc cref="IRegel.GyldigTilDato" />
        public System.DateTime GyldigTilDato { get { return new System.DateTime(2023, 12, 31); } }

        public SærtjenesteMedisinskeKvalitetsregistre_2022() { }

        /// <inheritdoc cref="RegelBase.RegelBase" />
        public SærtjenesteMedisinskeKvalitetsregistre_2022(int sekvensnummer) : base(sekvensnummer) { }

        /// <inheritdoc cref="IRegelSærtjeneste.Utfør(List{Episode}, List{Særtjeneste}, List{Opphold}, Konfigurasjon, ILogger)" />
        public void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenester, List<Opphold> opphold, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // Only exception entries whose Unntakstype equals this exact string take part. The
            // Where query is deferred, so it is enumerated again inside every Any check below.
            var kodeUnntak = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "Prosedyrekoder som reflekterer registrering i medisinske kvalitetsregistre");
            foreach (var episode in episoder)
            {
                // Episodes already flagged as not valid for Særtjeneste creation are skipped
                // before any code matching.
                if (!episode.Resultat.ErGyldigForOpprettelseAvSærtjeneste) { continue; }

                // True when at least one procedure has a code whose Verdi equals the Kode of any
                // selected exception entry. A null procedure list counts as no match.
                var harProsedyreMedRegistreringIKvalitetsregister = episode.Prosedyrer != null && episode.Prosedyrer.Any(k => kodeUnntak.Any(u => k.Koder.Any(p => p.Verdi == u.Kode)));

                // The null-conditional treats a missing Kontakt the same as a missing tariff list.
                // A tariff matches when its Takstnummer equals an exception Kode.
                var harTaksterKnyttetTilRegistreringIKvalitetsregister = episode.Kontakt?.Takster != null && episode.Kontakt.Takster.Any(k => kodeUnntak.Any(u => k.Takstnummer == u.Kode));

                // A qualifying episode yields exactly one Særtjeneste, however many procedures or
                // tariffs match.
                if (harProsedyreMedRegistreringIKvalitetsregister || harTaksterKnyttetTilRegistreringIKvalitetsregister)
                {
                    var sk = new Særtjeneste()
                    {
                        Pasient = episode.Pasient,
                        STG = new Model.Konfigurasjon.STG()
                    };

                    // The link stores the Id that sk holds right after construction, tying this
                    // episode to the Særtjeneste appended below.
                    var episodeSærtjenesteKobling = new EpisodeSærtjenesteKobling()
                    {
                        Episode = episode,
                        Særtjenestetype = (int)SærtjenesteType.MedisinskeKvalitetsregistre,
                        Særtjeneste_Id = sk.Id
                    };

                    // The list is created only when the first link is added to this episode.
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

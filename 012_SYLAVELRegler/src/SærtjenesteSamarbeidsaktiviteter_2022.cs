using SYLAVEL.Logg;
using SYLAVEL.Model;
using static SYLAVEL.Model.Enums;
using SYLAVEL.Model.Konfigurasjon;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Regel for opprettelse av Særtjenester basert på samarbeidsaktiviteter
    /// </summary>
    public class SærtjenesteSamarbeidsaktiviteter_2022 : RegelBase, IRegelSærtjeneste
    {
        /// <inheritdoc cref="IRegel.Id" />
        public System.Guid Id { get { return new System.Guid("F6EDE443-B377-49F6-8701-727597D7CCE2"); } }

        /// <inheritdoc cref="IRegel.Beskrivelse" />
        public string Beskrivelse { get { return "Regel for opprettelse av Særtjenester basert på samarbeidsaktiviteter"; } }

        /// <inheritdoc cref="IRegel.GyldigFraDato" />
        public System.DateTime GyldigFraDato { get { return new System.DateTime(2022, 1, 1); } }

        /// <inheritdoc cref="IRegel.GyldigTilDato" />
        public System.DateTime GyldigTilDato { get { return new System.DateTime(2022, 12, 31); } }

        public SærtjenesteSamarbeidsaktiviteter_2022() { }

        /// <inheritdoc cref="RegelBase.RegelBase" />
        public SærtjenesteSamarbeidsaktiviteter_2022(int sekvensnummer) : base(sekvensnummer) { }

        /// <inheritdoc cref="IRegelSærtjeneste.Utfør(List{Episode}, List{Særtjeneste}, List{Opphold}, Konfigurasjon, ILogger)" />
        public void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenester, List<Opphold> opphold, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // Restricts the exception entries to this exact Unntakstype. The query is lazily
            // evaluated on every use inside the episode loop.
            var kodeUnntak = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "Samarbeidsaktiviteter");

            // Maps a patient number to all of that patient's stays that have at least one
            // department stay, so each episode needs only one dictionary lookup instead of a scan
            // of every stay.
            var oppholdMedAvdelingsopphold = new Dictionary<string, List<Opphold>>();
            foreach (var opp in opphold)
            {
                // Stays with zero or negative AntallAvdelingsopphold are never indexed and so can
                // never block an episode.
                if (opp.AntallAvdelingsopphold <= 0) { continue; }
                // The first stay for a patient creates the bucket, and later stays for the same
                // patient are appended to it.
                if (!oppholdMedAvdelingsopphold.ContainsKey(opp.Pasient.Nr))
                {
                    oppholdMedAvdelingsopphold.Add(opp.Pasient.Nr, new List<Opphold>() { opp });
                }
                else
                {
                    oppholdMedAvdelingsopphold[opp.Pasient.Nr].Add(opp);
                }
            }


            foreach (var episode in episoder)
            {
                // Episodes already judged not valid for Særtjeneste creation are skipped.
                if (!episode.Resultat.ErGyldigForOpprettelseAvSærtjeneste) { continue; }

                var harProsedyreMedNettbasertTjenestetilbud = episode.Prosedyrer != null && episode.Prosedyrer.Any(k => kodeUnntak.Any(u => k.Koder.Any(p => p.Verdi == u.Kode)));

                var harTaksterKnyttetTilNettbasertTjenestetilbud = episode.Kontakt?.Takster != null && episode.Kontakt.Takster.Any(k => kodeUnntak.Any(u => k.Takstnummer == u.Kode));

                // Episodes with no matching procedure code or tariff number are dropped here,
                // before the stay comparison.
                if (!(harProsedyreMedNettbasertTjenestetilbud || harTaksterKnyttetTilNettbasertTjenestetilbud)) { continue; }

                //hvis episoden er registrert med spesialisering PHV eller TSB skal det ikke opprettes særtjenester om samarbeidsaktiviteter
                var erPHVellerTBSEpisode = episode.Resultat.ErPHVEllerTSB;
                if (erPHVellerTBSEpisode) { continue; }

                // The stay overlap test below reads UtDatoTid.Value, so episodes without an out
                // time are excluded first.
                if (!episode.UtDatoTid.HasValue) { continue; }

                var tilhørendeAvdelingsopphold = false;
                if (oppholdMedAvdelingsopphold.ContainsKey(episode.Pasient.Nr))
                {
                    // An episode is covered when its out date falls inclusively within a finished
                    // stay that has no FørsteUtskrivningsklartidspunkt. Only calendar dates are
                    // compared, so a stay from 3 to 7 March covers an episode ending at 23:00 on 7
                    // March.
                    tilhørendeAvdelingsopphold = oppholdMedAvdelingsopphold[episode.Pasient.Nr].Any(o =>
                        o.UtDatoTid.HasValue
                        && episode.UtDatoTid.Value.Date >= o.InnDatoTid.Date && episode.UtDatoTid.Value.Date <= o.UtDatoTid.Value.Date && !o.FørsteUtskrivningsklartidspunkt.HasValue);
                }

                // An episode that ends during such a stay gets no Særtjeneste.
                if (tilhørendeAvdelingsopphold) { continue; }

                var sk = new Særtjeneste()
                {
                    Pasient = episode.Pasient,
                    STG = new Model.Konfigurasjon.STG()
                };

                // The link reuses the new Særtjeneste's Id so the episode and the output list stay
                // connected.
                var episodeSærtjenesteKobling = new EpisodeSærtjenesteKobling()
                {
                    Episode = episode,
                    Særtjenestetype = (int)SærtjenesteType.Samarbeidsaktiviteter,
                    Særtjeneste_Id = sk.Id
                };

                // The link list is created when the first link is added to this episode.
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

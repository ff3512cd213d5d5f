/*
 * Tests single rules from SYLAVEL.Regler against one episode built by MotorTests. Each case sets
 * the rule's inputs, runs it, then reads the outcome from the episode's Resultat, its diagnosis
 * code list or a list of Særtjeneste. Utfør runs a rule the way the module would and hands the
 * same rule back. Some tests run two rules in a fixed order on one episode, so the later rule sees
 * what the earlier one wrote. The Motor collection keeps these tests from running in parallel with
 * other tests in that collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Regler;
using Xunit;

namespace SYLAVEL.Tests
{
    /// <summary>
    /// The rules that the jobs rest on, each called as its module calls it.
    /// </summary>
    [Collection("Motor")]
    public class RegelTests
    {
        /// <summary>
        /// Admission is fixed at 08:00, and end times are hour offsets from it, so 50 hours later
        /// is 10:00 two calendar days on.
        /// </summary>
        private static readonly DateTime Inn = new DateTime(2024, 3, 4, 8, 0, 0);

        private static Episode Episode(bool avdelingsopphold = true) => MotorTests.LagEpisode(1, Inn, Inn.AddHours(3), "JDF10", avdelingsopphold);

        /// <summary>
        /// The rule gets a one-episode list, an empty Opphold list and a new Logger; without a user
        /// configuration, the one from MotorTests.LagKonfigurasjon("1") is used.
        /// </summary>
        private static T Utfør<T>(T regel, Episode episode, Brukerkonfigurasjon brukerkonfigurasjon = null) where T : IRegelOpphold
        {
            regel.Utfør(new List<Episode> { episode }, new List<Opphold>(), new Konfigurasjon(brukerkonfigurasjon ?? MotorTests.LagKonfigurasjon("1")), new Logger());
            return regel;
        }

        /// <summary>
        /// Worked cases: born 1964 with no day count expects 60 × 366 = 21960; born 2024 expects
        /// the given 30 days, or 180 when no day count is set.
        /// </summary>
        [Theory]
        [InlineData(2024, 30, 30)]
        [InlineData(2024, null, 180)]
        [InlineData(1964, null, 60 * 366)]
        public void Alder_for_gruppering_er_dager_første_leveår_ellers_år_ganger_366(int fødselsår, int? alderIDager, int forventet)
        {
            var episode = Episode();
            episode.Pasient.Fødselsår = fødselsår;
            episode.AlderIDager = alderIDager;
            Utfør(new EpisodeDRGGrupperingAlder(), episode);
            Assert.Equal(forventet, episode.Resultat.DRGGrupperingAlder);
        }

        /// <summary>
        /// UtTilstand 2 gives "E"; UtTilstand 1 gives "R" with TilSted 3 and "H" with TilSted 1; a
        /// null UtTilstand leaves the result null.
        /// </summary>
        [Theory]
        [InlineData(2, 1, "E")]
        [InlineData(1, 3, "R")]
        [InlineData(1, 1, "H")]
        [InlineData(null, 1, null)]
        public void Avslutningsmåte_følger_uttilstand_og_tilsted(int? utTilstand, int? tilSted, string forventet)
        {
            var episode = Episode();
            episode.UtTilstand = utTilstand;
            episode.TilSted = tilSted;
            Utfør(new EpisodeDRGGrupperingAvslutningsmåte(), episode);
            Assert.Equal(forventet, episode.Resultat.DRGGrupperingAvslutningsmåte);
        }

        /// <summary>
        /// A contact gives 0; a three-hour stay counts as 1 only when PHV or TSB; 50 hours from
        /// 08:00 to 10:00 two days later gives 3.
        /// </summary>
        [Theory]
        [InlineData(false, 3, false, 0)]
        [InlineData(true, 3, true, 1)]
        [InlineData(true, 3, false, 0)]
        [InlineData(true, 50, false, 3)]
        public void Varighet_er_null_for_kontakter_og_kalenderdager_for_avdelingsopphold(bool avdelingsopphold, int timer, bool phvEllerTsb, int forventet)
        {
            var episode = MotorTests.LagEpisode(1, Inn, Inn.AddHours(timer), "JDF10", avdelingsopphold);
            // The flag is set after Episodespesialisering has run, so the duration rule reads the
            // case's value.
            episode.Resultat.ErPHVEllerTSB = phvEllerTsb;
            Utfør(new Episodespesialisering(), episode);
            Utfør(new EpisodeDRGGrupperingVarighet_2020(), episode);
            Assert.Equal(forventet, episode.Resultat.DRGGrupperingVarighet);
        }

        /// <summary>
        /// Municipality 0301 with debitor 1 counts as resident; debitor 11 or municipality 9999
        /// makes it false.
        /// </summary>
        [Theory]
        [InlineData("0301", 1, true)]
        [InlineData("0301", 11, false)]
        [InlineData("9999", 1, false)]
        public void Bosatt_i_Norge_krever_gyldig_kommune_og_vanlig_debitor(string kommune, int debitor, bool forventet)
        {
            var episode = Episode();
            episode.FolkeregistrertKommune = kommune;
            episode.Debitor = debitor;
            Utfør(new EpisodeErPasientBosattINorge(), episode);
            Assert.Equal(forventet, episode.Resultat.ErPasientBosattINorge);
        }

        /// <summary>
        /// With unit type 7, department code 6100 is enough even for E66; with B99981 only the main
        /// diagnosis F32 gives true.
        /// </summary>
        [Theory]
        [InlineData("6100", "E66", true)]
        [InlineData("B99981", "F32", true)]
        [InlineData("B99981", "E66", false)]
        public void PHV_TSB_fra_avdelingskode_eller_hovedtilstand_med_varval_19X99(string avdelingskode, string hovedtilstand, bool forventet)
        {
            var episode = Episode();
            episode.Enheter[0].Type = 7;
            episode.Enheter[0].OffisiellAvdelingskode = avdelingskode;
            episode.Tilstander[0].ErHovedtilstand = true;
            episode.Tilstander[0].Koder[0].Verdi = hovedtilstand;
            Utfør(new EpisodeErPsykiskHelsevernEllerRusmiddelavhengig_2023(), episode);
            Assert.Equal(forventet, episode.Resultat.ErPHVEllerTSB);
        }

        [Fact]
        public void Laboratorietjeneste_fra_takst_på_kontakten_også_uten_tilstander()
        {
            var episode = Episode(false);
            // Null Tilstander shows that the takst 702a on the contact alone gives the result,
            // without any diagnoses being read.
            episode.Tilstander = null;
            episode.Kontakt.Takster.Add(new Takst { Takstnummer = "702a" });
            Utfør(new EpisodeErLaboratorietjeneste(), episode);
            Assert.True(episode.Resultat.ErLaboratorietjeneste);
        }

        [Fact]
        public void Samarbeidsaktivitet_2022_gir_ingen_særtjeneste_for_PHV_eller_TSB_kontakt()
        {
            var brukerkonfigurasjon = MotorTests.LagKonfigurasjon("11");
            brukerkonfigurasjon.KodeUnntaksListe.Add(new KodeUnntak("JDF10", "Samarbeidsaktiviteter"));
            var episode = Episode(false);
            var særtjenester = new List<Særtjeneste>();
            // Both passes share the episode and the list, so a single Særtjeneste afterwards means
            // only the pass without PHV/TSB created one.
            foreach (var phvEllerTsb in new[] { false, true })
            {
                Utfør(new Episodespesialisering(), episode);
                // The validity flag is set again on each pass after Episodespesialisering, so the
                // two passes differ only in ErPHVEllerTSB.
                episode.Resultat.ErGyldigForOpprettelseAvSærtjeneste = true;
                episode.Resultat.ErPHVEllerTSB = phvEllerTsb;
                new SærtjenesteSamarbeidsaktiviteter_2022().Utfør(new List<Episode> { episode }, særtjenester, new List<Opphold>(), new Konfigurasjon(brukerkonfigurasjon), new Logger());
            }
            Assert.Single(særtjenester);
        }

        [Fact]
        public void Diagnosekodelisten_setter_hovedtilstanden_først_og_tomt_par_uten_hovedtilstand()
        {
            var episode = Episode();
            episode.Tilstander = new List<Tilstand>
            {
                new Tilstand { TilstandNr = 1, ErHovedtilstand = false, Koder = new List<Kode> { new Kode { KodeNr = 1, Verdi = "E11", Kodeverk = "D" } } },
                new Tilstand { TilstandNr = 2, ErHovedtilstand = true, Koder = new List<Kode> { new Kode { KodeNr = 1, Verdi = "E66", Kodeverk = "D" }, new Kode { KodeNr = 2, Verdi = "B95", Kodeverk = "D" }, new Kode { KodeNr = 3, Verdi = "L04AB02", Kodeverk = "F" } } }
            };
            Utfør(new EpisodeDRGGrupperingOppbyggingAvDiagnosekodeListe(98), episode);
            // The main condition's pair comes first although its TilstandNr is 2; its third code,
            // with Kodeverk F, stays out of the pair, and a one-code condition gets an empty
            // second part.
            Assert.Equal(new[] { "E66,B95", "E11," }, episode.DRGGrupperingDiagnosekodeListe.Select(d => d.Kode1 + "," + d.Kode2));

            // With no main condition, the first pair is left empty.
            episode.Tilstander[1].ErHovedtilstand = false;
            Utfør(new EpisodeDRGGrupperingOppbyggingAvDiagnosekodeListe(98), episode);
            Assert.Equal(",", episode.DRGGrupperingDiagnosekodeListe[0].Kode1 + "," + episode.DRGGrupperingDiagnosekodeListe[0].Kode2);

            episode.Tilstander[1].ErHovedtilstand = true;
            // A main condition without codes still takes first place as an empty pair, ahead of
            // E11.
            episode.Tilstander[1].Koder = null;
            Utfør(new EpisodeDRGGrupperingOppbyggingAvDiagnosekodeListe(98), episode);
            Assert.Equal(new[] { ",", "E11," }, episode.DRGGrupperingDiagnosekodeListe.Select(d => d.Kode1 + "," + d.Kode2));
        }
    }
}

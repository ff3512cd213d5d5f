/*
 * These end-to-end tests run the engine the way the NPR-message front end wires it. Each test
 * copies the configuration files into a fresh temporary folder and loads them through the CSV
 * repository. It then adjusts the loaded user configuration, initialises the engine with that same
 * object and folder, and runs it on episodes parsed from the example message. Working on a copy
 * lets a test overwrite a configuration file without touching the shared folder. The "Motor"
 * collection keeps these tests from running in parallel with others in that collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SYLAVEL.ForNPRMelding;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using Xunit;

namespace SYLAVEL.Tests
{
    /// <summary>
    /// Runs the engine as SYLAVEL.ForNPRMelding joins it: the configuration read by its CSV
    /// repository from a copy of Konfigurasjon/, the episodes read from the example message.
    /// </summary>
    [Collection("Motor")]
    public class SærtjenesteOgTjenesteforløpTests
    {
        /// <summary>
        /// Each call creates a new, uniquely named temp subdirectory and copies only the top-level
        /// files of the configuration folder, since GetFiles does not recurse.
        /// </summary>
        internal static string KopierKonfigurasjon()
        {
            var mappe = Directory.CreateTempSubdirectory("sylavel-konfig").FullName;
            foreach (var fil in Directory.GetFiles(MotorTests.Mappe))
            {
                File.Copy(fil, Path.Combine(mappe, Path.GetFileName(fil)));
            }
            return mappe;
        }

        /// <summary>
        /// The optional callback edits the loaded configuration before Initialiser, so both
        /// initialisation and Start see the change. A null message path falls back to the example
        /// message in the test output directory.
        /// </summary>
        internal static Resultat Kjør(string mappe, Action<Brukerkonfigurasjon> endre = null, string melding = null)
        {
            var brukerkonfigurasjon = new BrukerkonfigurasjonRepositoryCsvFil().LastBrukerkonfigurasjon(mappe);
            endre?.Invoke(brukerkonfigurasjon);
            var sylavel = new global::SYLAVEL.SYLAVEL();
            sylavel.Initialiser(brukerkonfigurasjon, mappe);
            var episoder = new EpisodeRepositoryNPRMelding().LastEpisoder(melding ?? Path.Combine(AppContext.BaseDirectory, "Eksempel", "Eksempelmelding.xml"));
            return sylavel.Start(episoder, brukerkonfigurasjon);
        }

        /// <summary>
        /// Modules 1 to 7 always come first and the extra numbers follow in the given order, so
        /// Moduler(8) yields 1, 2, 3, 4, 5, 6, 7, 8.
        /// </summary>
        private static List<int> Moduler(params int[] moduler) => new List<int> { 1, 2, 3, 4, 5, 6, 7 }.Concat(moduler).ToList();

        [Fact]
        public void Modul_8_lager_særtjeneste_for_hjemmedialyse_før_2020()
        {
            // The rule date is set to mid-2019 so the run is evaluated under a pre-2020 rule date,
            // with module 8 appended to the base sequence.
            var resultat = Kjør(KopierKonfigurasjon(), b => { b.Parametere.RegelsettDato = new DateTime(2019, 6, 1); b.KjørejobbsekvensListe = Moduler(8); });

            var særtjeneste = Assert.Single(resultat.Særtjenester);
            Assert.Equal("S01A", særtjeneste.STG.STGKode);
            Assert.Equal(0.3m, særtjeneste.ISFPoeng);
            // The grouping string is comma-separated, so the prefix pins its leading fields and
            // the Contains check finds one code as a whole field.
            Assert.StartsWith("1,13176,X,1,,N18,,", særtjeneste.Grupperingsstreng);
            Assert.Contains(",A0094,", særtjeneste.Grupperingsstreng);
        }

        [Fact]
        public void Modul_11_til_13_gir_særtjenester_periode_STG_og_poeng_også_fra_HResept()
        {
            // The steps are done by hand instead of through Kjør because the H-prescription list
            // must be passed as the third argument to Start.
            var mappe = KopierKonfigurasjon();
            var brukerkonfigurasjon = new BrukerkonfigurasjonRepositoryCsvFil().LastBrukerkonfigurasjon(mappe);
            brukerkonfigurasjon.KjørejobbsekvensListe = Moduler(11, 12, 13);
            var sylavel = new global::SYLAVEL.SYLAVEL();
            sylavel.Initialiser(brukerkonfigurasjon, mappe);
            var episoder = new EpisodeRepositoryNPRMelding().LastEpisoder(Path.Combine(AppContext.BaseDirectory, "Eksempel", "Eksempelmelding.xml"));
            // The record reuses the first episode's patient and reporting unit, so it belongs to a
            // patient and unit already present in the run.
            var hResept = new HReseptOppgjørsdata
            {
                Id = 1, Pasient = episoder[0].Pasient, Rapporteringsenhet = episoder[0].Rapporteringsenhet, Kommunenr = "0301",
                Fødselsår = 1964, Kjønn = 2, Utleveringsdato = new DateTime(2024, 2, 10), ATCKode = "L04AB02"
            };

            var resultat = sylavel.Start(episoder, brukerkonfigurasjon, new List<HReseptOppgjørsdata> { hResept });

            var dialyse = resultat.Særtjenester.Single(s => s.STG.STGKode == "S01A");
            // Monthly period 6 of 2024 spans 1 June to 30 June.
            Assert.Equal(("Måned", 6), (dialyse.Periodetype, dialyse.Periodenummer.Value));
            Assert.Equal((new DateTime(2024, 6, 1), new DateTime(2024, 6, 30)), (dialyse.PeriodeFraDato, dialyse.PeriodeTilDato));
            Assert.Equal(0.3m, dialyse.ABFPoeng);
            var legemiddel = resultat.Særtjenester.Single(s => s.STG.STGKode == "S02A");
            // The drug service falls in period 2, and its end date is 29 February because 2024 is
            // a leap year.
            Assert.Equal((2, new DateTime(2024, 2, 29)), (legemiddel.Periodenummer.Value, legemiddel.PeriodeTilDato));
            Assert.Equal(0.2m, legemiddel.ABFPoeng);
        }

        [Fact]
        public void Modul_31_til_34_samler_opphold_og_særtjenester_i_tjenesteforløp_med_TFG_og_poeng()
        {
            var resultat = Kjør(KopierKonfigurasjon(), b => b.KjørejobbsekvensListe = Moduler(11, 12, 13, 31, 32, 33, 34));

            // Sorting by patient number makes the index-based checks independent of the engine's
            // output order.
            var forløp = resultat.TjenesteforløpListe.OrderBy(t => t.Pasient.Nr).ToList();
            Assert.Equal(2, forløp.Count);
            Assert.Equal(new[] { "E1", "E2" }, forløp[0].Opphold.SelectMany(o => o.Episoder).Select(e => e.EpisodeId).OrderBy(id => id));
            Assert.Equal((3, 1), (forløp[1].AntallOpphold.Value, forløp[1].AntallSærtjenester.Value));
            Assert.All(forløp, t => Assert.Equal(("T01A", 1.5m), (t.TFG.TFGKode, t.Poeng.ISFPoeng)));
            // Once stays are grouped into service courses, every stay's ISF points are expected to
            // be zero.
            Assert.All(resultat.OppholdListe, o => Assert.Equal(0m, o.Poeng.ISFPoeng));
        }

        [Fact]
        public void Grupperingsstrengene_lagres_til_fil_og_leses_tilbake()
        {
            var resultat = Kjør(KopierKonfigurasjon(), b => { b.Parametere.LagreDRGGrupperingStreng = true; b.KjørejobbsekvensListe = Moduler(11, 12, 13, 31, 32, 33, 34); });

            // With LagreDRGGrupperingStreng on, the in-memory grouping strings stay empty until
            // HentGrupperingsstrengFraEpisodeFil reads them back into the result.
            Assert.All(resultat.EpisodeResultater, e => Assert.Equal(string.Empty, e.DRGBeregningResultat.Grupperingsstreng));
            new Regler.DRGBeregningFilaksess().HentGrupperingsstrengFraEpisodeFil(resultat);
            Assert.StartsWith("2,21960,H,4,,E66,,", resultat.EpisodeResultater[0].DRGBeregningResultat.Grupperingsstreng);
            Assert.Contains(",JDF10,", resultat.EpisodeResultater[0].DRGBeregningResultat.Grupperingsstreng);
            Assert.All(resultat.OppholdListe.SelectMany(o => o.Episoder), e => Assert.DoesNotContain(string.Empty, e.DRGGrupperingProsedyrekodeListe));
            Assert.All(resultat.TjenesteforløpListe, t => Assert.DoesNotContain(string.Empty, t.TFGGrupperingProsedyrekodeListe));

            // The second half uses the in-code configuration from MotorTests with modules 1 to 6,
            // initialised without a folder.
            var brukerkonfigurasjon = MotorTests.LagKonfigurasjon("1,2,3,4,5,6");
            brukerkonfigurasjon.Parametere.LagreDRGGrupperingStreng = true;
            var sylavel = new global::SYLAVEL.SYLAVEL();
            sylavel.Initialiser(brukerkonfigurasjon);
            var episoder = new List<Episode>
            {
                MotorTests.LagEpisode(1, new DateTime(2019, 3, 4, 8, 0, 0), new DateTime(2019, 3, 6, 12, 0, 0), "JDF10", true),
                MotorTests.LagEpisode(2, new DateTime(2019, 3, 6, 14, 0, 0), new DateTime(2019, 3, 6, 15, 0, 0), "ZXX00", false)
            };
            // Both episodes fall on the same day, and the test expects them to form a single stay
            // whose procedure code list has no empty entries.
            var opphold = Assert.Single(sylavel.Start(episoder, brukerkonfigurasjon).OppholdListe);
            Assert.DoesNotContain(string.Empty, opphold.DRGGrupperingProsedyrekodeListe);
        }

        [Fact]
        public void RegelGyldighetsperiode_txt_flytter_en_regel_ut_av_perioden()
        {
            var mappe = KopierKonfigurasjon();
            // The validity file is overwritten so the given rule is valid only from 2025. A
            // default run with the example message is then expected to yield no special services.
            File.WriteAllText(Path.Combine(mappe, "RegelGyldighetsperiode.txt"),
                "[{\"Id\":\"F595314E-0C92-444E-90E4-B60A538B21C9\",\"Beskrivelse\":\"Hjemmedialyse\",\"GyldigFraDato\":\"01.01.2025\",\"GyldigTilDato\":\"31.12.2099\"}]");

            Assert.Empty(Kjør(mappe).Særtjenester);
        }
    }
}

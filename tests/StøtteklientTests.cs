/*
 * Exercises the support client: DummyData loaders feed the engine through its stay-only and
 * service-pathway Start overloads, and the built program is launched as a separate process to
 * check how it reports missing arguments. Each engine case calls Initialiser with the loaded
 * configuration before Start.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Støtteklient;
using Xunit;

namespace SYLAVEL.Tests
{
    [Collection("Motor")]
    public class StøtteklientTests
    {
        [Fact]
        public void Modus_2_grupperer_DummyData_og_bygger_ett_opphold()
        {
            var dummyData = new DummyData();
            var konfigurasjon = dummyData.LastBrukerkonfigurasjon(MotorTests.Mappe);
            var episoder = dummyData.LastEpisoder();
            var sylavel = new global::SYLAVEL.SYLAVEL();
            sylavel.Initialiser(konfigurasjon);

            // The single episode and the one stay it forms must both end with DRG 415O.
            var resultat = sylavel.Start(episoder, konfigurasjon, null);

            Assert.Equal("415O", episoder[0].Resultat.DRGBeregningResultat.DRG.DRGKode);
            Assert.Single(resultat.OppholdListe);
            Assert.Equal("415O", resultat.OppholdListe[0].DRGBeregningResultat.DRG.DRGKode);
        }

        [Fact]
        public void Modus_tfg_bygger_og_grupperer_tjenesteforløp_fra_DummyData()
        {
            // The same calls, in the same order, as the "tfg" mode of Program.
            var dummyData = new DummyData();
            var konfigurasjon = dummyData.LastBrukerkonfigurasjon(MotorTests.Mappe);
            // The job sequence is set both as text and as the parsed list, so both forms agree.
            konfigurasjon.Parametere.Kjørejobbsekvens = "31,32,33,34";
            konfigurasjon.KjørejobbsekvensListe = new List<int> { 31, 32, 33, 34 };
            konfigurasjon.Parametere.RegelsettDato = new DateTime(2020, 1, 1);
            // The first row of the TFG file is skipped as a header; each remaining row becomes one
            // TFG.
            konfigurasjon.TFGListe = new FilAksess(MotorTests.Mappe).LesKonfigurasjonsFil("SYLAVEL_TFGListe").Skip(1).Select(rad => new TFG(rad)).ToList();
            var sylavel = new global::SYLAVEL.SYLAVEL();
            sylavel.Initialiser(konfigurasjon);

            var resultat = sylavel.Start(dummyData.LastEpisoder(), dummyData.LastOpphold(), dummyData.LastSærtjenester(), dummyData.LastTjenesteforløp(), konfigurasjon, null);

            Assert.Equal(2, resultat.TjenesteforløpListe.Count);
            // Single also asserts that exactly one pathway has one special service, and that the
            // pathway with one stay reports AntallOpphold 1.
            var særtjenesteforløp = resultat.TjenesteforløpListe.Single(t => t.Særtjenester.Count == 1);
            Assert.Equal("T99X", særtjenesteforløp.TFG.TFGKode);
            Assert.Equal(1, resultat.TjenesteforløpListe.Single(t => t.Opphold.Count == 1).AntallOpphold);
        }

        [Fact]
        public void Manglende_argumenter_gir_feilkode_og_logget_feil()
        {
            var programmappe = Path.Combine(Path.GetDirectoryName(typeof(DummyData).Assembly.Location));
            string Kjør(params string[] argumenter)
            {
                // Runs the built support client under dotnet from its own folder, with standard
                // output captured.
                var start = new ProcessStartInfo("dotnet") { WorkingDirectory = programmappe, RedirectStandardOutput = true };
                start.ArgumentList.Add(typeof(DummyData).Assembly.Location);
                argumenter.ToList().ForEach(start.ArgumentList.Add);
                using var prosess = Process.Start(start);
                // Output is read to the end before WaitForExit, so a full output pipe cannot block
                // the child while the test waits.
                var utskrift = prosess.StandardOutput.ReadToEnd();
                prosess.WaitForExit();
                Assert.Equal(1, prosess.ExitCode);
                return utskrift;
            }

            // The mode ytelse with no further arguments ends with an IndexOutOfRangeException in
            // the output, while brukerkonfig without a folder prints its own message; both must
            // exit with code 1.
            Assert.Contains("IndexOutOfRangeException", Kjør("ytelse"));
            Assert.Contains("Mappe for konfigurasjon ikke angitt", Kjør("brukerkonfig"));
        }
    }
}

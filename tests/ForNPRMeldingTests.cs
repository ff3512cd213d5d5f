/*
 * Runs the built ForNPRMelding program as a separate dotnet process on message files and checks
 * what it appends to its log and the result CSV files it writes beside the message. Kjør finds the
 * program folder, runs it and returns only the log text written during that run; KopierMelding
 * gives each message its own temp folder, so the result files found by pattern belong to that run
 * alone.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace SYLAVEL.Tests
{
    /// <summary>
    /// Runs SYLAVEL.ForNPRMelding as its users do: the built program, started in its own folder
    /// with its App.config, on a message file; results and errors are read from the files it
    /// writes.
    /// </summary>
    [Collection("Motor")]
    public class ForNPRMeldingTests
    {
        /// <summary>
        /// Four levels up from the test output folder leads to the folder holding both projects;
        /// the program is then sought under the same build configuration, so a base directory
        /// ending in bin/Release/net10.0 gives 009_SYLAVELForNPRMelding/bin/Release/net10.0.
        /// </summary>
        private static readonly string Programmappe = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..",
            "009_SYLAVELForNPRMelding", "bin", new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar)).Parent.Name, "net10.0"));

        private static readonly string Loggfil = Path.Combine(Programmappe, "Logg", "SYLAVEL.ForNPRMelding.log");

        internal static string Kjør(params string[] argumenter)
        {
            var start = new ProcessStartInfo("dotnet") { WorkingDirectory = Programmappe, RedirectStandardOutput = true };
            start.ArgumentList.Add(Path.Combine(Programmappe, "SYLAVEL.ForNPRMelding.dll"));
            argumenter.ToList().ForEach(start.ArgumentList.Add);
            // The log's length before the run is kept so only the text this run appends is
            // returned; a log that does not exist yet counts as 0.
            var lengde = File.Exists(Loggfil) ? new FileInfo(Loggfil).Length : 0;
            using (var prosess = Process.Start(start))
            {
                // Standard output is drained before WaitForExit so a full output buffer cannot
                // stall the child process.
                prosess.StandardOutput.ReadToEnd();
                prosess.WaitForExit();
                // Exit code 0 is required even for the error cases below, which show only in the
                // log.
                Assert.Equal(0, prosess.ExitCode);
            }
            // FileShare.ReadWrite lets the log be opened while it may still be held open for
            // writing.
            using (var fil = new FileStream(Loggfil, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                fil.Seek(lengde, SeekOrigin.Begin);
                return new StreamReader(fil).ReadToEnd();
            }
        }

        internal static string KopierMelding(string innhold)
        {
            var mappe = Directory.CreateTempSubdirectory("sylavel").FullName;
            var melding = Path.Combine(mappe, "melding.xml");
            File.WriteAllText(melding, innhold);
            return melding;
        }

        [Fact]
        public void Eksempelmeldingen_gir_episoder_og_opphold_med_DRG_og_poeng()
        {
            var melding = KopierMelding(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Eksempel", "Eksempelmelding.xml")));

            var logg = Kjør(melding);

            Assert.Contains("Kjørejobben er vellykket", logg);
            var mappe = Path.GetDirectoryName(melding);
            var episoder = File.ReadAllLines(Directory.GetFiles(mappe, "melding_resultat_Episoder*.csv").Single());
            var opphold = File.ReadAllLines(Directory.GetFiles(mappe, "melding_resultat_Opphold*.csv").Single());
            Assert.Equal(6, episoder.Length);
            Assert.StartsWith("1;100001;E1;288B;", episoder[1]);
            Assert.StartsWith("3;100002;E3;415O;", episoder[3]);
            Assert.Equal(6, opphold.Length);
            var kolonner = opphold[0].Split(';').ToList();
            var første = opphold[1].Split(';');
            Assert.Equal("288B", første[kolonner.IndexOf("OppholdDRGKode")]);
            Assert.Equal(1.216m, decimal.Parse(første[kolonner.IndexOf("ISFPoeng")], System.Globalization.CultureInfo.CurrentCulture));
        }

        [Fact]
        public void Feil_i_kallet_eller_meldingen_logges()
        {
            Assert.Contains("Oppgi et filnavn for meldingsfil", Kjør());
            Assert.Contains("Lasting av fila feilet", Kjør(Path.Combine(Path.GetTempPath(), "finnes-ikke.xml")));
            var gammel = KopierMelding("<Melding versjon=\"48.0\"><Institusjon institusjonID=\"1\" /></Melding>");
            Assert.Contains("Programmet støtter kun filer med versjon 49.x.x eller høyere", Kjør(gammel));
        }
    }
}

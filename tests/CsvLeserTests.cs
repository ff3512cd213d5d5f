/*
 * Tests the CSV readers for episodes, episode selections and H-prescription settlement data
 * against small files written to a new temporary folder. Each test builds its folder with
 * LagMappe, hands the folder path to a repository and checks the objects it returns. The episode
 * tests share the three files from EpisodeMappe, and the selection test also checks the selection
 * file the reader writes beside them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SYLAVEL.Fil.Csv;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using Xunit;

namespace SYLAVEL.Tests
{
    public class CsvLeserTests
    {
        /// <summary>
        /// Writes each (file name, lines) pair as a file in a new folder under the system temp path
        /// and returns that folder's path, so a test that edits its files never shares them with
        /// another test.
        /// </summary>
        private static string LagMappe(params (string fil, string[] linjer)[] filer)
        {
            // The "N" format gives the GUID as 32 hex digits without hyphens, so each call gets
            // its own folder name.
            var mappe = Path.Combine(Path.GetTempPath(), "csv_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(mappe);
            foreach (var (fil, linjer) in filer)
            {
                File.WriteAllLines(Path.Combine(mappe, fil), linjer);
            }
            return mappe;
        }

        // An episode line has 38 columns; the ones not given stay empty.
        private static string Episoderad(params (int kolonne, string verdi)[] verdier)
        {
            // Column indexes are zero-based: (0, "1") fills the first column and (37, x) the last;
            // an index of 38 or more throws.
            var kolonner = Enumerable.Repeat("", 38).ToArray();
            foreach (var (kolonne, verdi) in verdier) { kolonner[kolonne] = verdi; }
            return string.Join(";", kolonner);
        }

        /// <summary>
        /// Two episodes from reporting unit 974589095: episode 1 has an end time, episode 2 has
        /// none and fills columns 20 to 22 and 32, which the test expects as a contact of type 12
        /// with takst 2ad. Both procedure lines start with 1;1 and are expected as one procedure
        /// with two codes; each condition line belongs to its own episode.
        /// </summary>
        private static string EpisodeMappe() => LagMappe(
            ("Episode.csv", new[]
            {
                "header",
                Episoderad((0, "1"), (1, "974589095"), (3, "P1"), (4, "1980"), (5, "1"), (6, "E1"), (8, "1"), (9, "0301"), (10, "2024-01-10 08:00"), (11, "2024-01-12 10:00"), (12, "1"), (19, "11")),
                Episoderad((0, "2"), (1, "974589095"), (3, "P2"), (4, "1975"), (5, "2"), (6, "E2"), (8, "1"), (9, "0301"), (10, "2024-02-01 09:00"), (12, "3"), (20, "21"), (21, "12"), (22, "1"), (32, "2ad"))
            }),
            ("Prosedyre.csv", new[] { "header", "1;1;1;JAB10;NCSP", "1;1;2;ZXC96;NCSP" }),
            ("Tilstand.csv", new[] { "header", "1;1;;1;K40.9;ICD10", "2;1;;1;Z00;ICD10" }));

        [Fact]
        public void Episodefilene_gir_episoder_med_prosedyrer_og_tilstander_på_rett_episode()
        {
            var mappe = EpisodeMappe();
            // Sorted by Id because the test does not rely on the order the reader returns.
            var episoder = new EpisodeRepositoryCSVFil(new Logger()).LastEpisoder(mappe).OrderBy(e => e.Id).ToList();

            Assert.Equal(new long[] { 1, 2 }, episoder.Select(e => e.Id));
            var (første, andre) = (episoder[0], episoder[1]);
            Assert.Equal(("P1", 1980, "974589095"), (første.Pasient.Nr, første.Pasient.Fødselsår, første.Rapporteringsenhet.Rapporteringsenhetsnummer));
            // Episode 1 fills none of the columns that give episode 2 its contact, and the test
            // expects no Kontakt at all rather than an empty one.
            Assert.Null(første.Kontakt);
            Assert.Equal(new[] { "JAB10", "ZXC96" }, første.Prosedyrer.Single().Koder.Select(k => k.Verdi));
            Assert.Equal("K40.9", første.Tilstander.Single().Koder.Single().Verdi);
            Assert.Equal((12, "2ad"), (andre.Kontakt.Type, andre.Kontakt.Takster.Single().Takstnummer));
            Assert.Empty(andre.Prosedyrer);
            Assert.Equal("Z00", andre.Tilstander.Single().Koder.Single().Verdi);

            // Appends a second condition for episode 1 with every code field empty; a fresh reader
            // must still load it, with TilstandNr 2 and an empty code list.
            File.AppendAllLines(Path.Combine(mappe, "Tilstand.csv"), new[] { "1;2;;;;" });
            var utenKoder = new EpisodeRepositoryCSVFil(new Logger()).LastEpisoder(mappe).Single(e => e.Id == 1).Tilstander.Single(t => t.TilstandNr == 2);
            Assert.Empty(utenKoder.Koder);
        }

        [Fact]
        public void Utvalg_på_pasient_tar_bare_pasientens_episoder_og_skriver_utvalgsfilen()
        {
            var mappe = EpisodeMappe();

            // Selection by the "pasient" criterion keeps only P2's episode, and its condition is
            // still joined from Tilstand.csv.
            var episoder = new UtvalgEpisodeRepositoryCSVFil(new Logger()).LastUtvalg(mappe, "pasient", new[] { "P2" });

            var episode = Assert.Single(episoder);
            Assert.Equal(("P2", "Z00"), (episode.Pasient.Nr, episode.Tilstander.Single().Koder.Single().Verdi));
            var utvalgsfil = Assert.Single(Directory.GetFiles(mappe, "_@Episode*.csv"));
            // Only the first two columns of each line are compared: the header, then episode 2's
            // id and reporting unit, so the file holds just the selected episode.
            Assert.Equal(new[] { "header", "2;974589095" }, File.ReadAllLines(utvalgsfil).Select(l => string.Join(";", l.Split(';').Take(2))));
        }

        [Fact]
        public void HResept_leses_knyttes_til_episodenes_pasienter_og_velges_på_rekvirent()
        {
            // Row 102 leaves the reporting-unit column empty, which is expected to give a null
            // Rapporteringsenhet; row 103 belongs to P3, who has no episode.
            var mappe = LagMappe(("HReseptOppgjørsdata.csv", new[]
            {
                "header",
                "101;P1;1980;1;0301;2024-01-15;A10BA02;200;974589095",
                "102;P2;1975;2;0301;2024-01-20;N02BE01;200;",
                "103;P3;1990;1;4601;2024-01-25;C09AA05;200;974589095"
            }));
            var episoder = new List<Episode> { new Episode { Pasient = new Pasient { Nr = "P1" } }, new Episode { Pasient = new Pasient { Nr = "P2" } } };

            var alle = new HReseptOppgjørsdataRepositoryCSVFil(episoder, new Logger()).LastHReseptOppgjørsdata(mappe);
            var utvalg = new UtvalgHReseptOppgjørsdataRepositoryCSVFil(new Logger(), episoder);
            // With "e" as the last argument the test expects the episodes' patients P1 and P2, and
            // not the given P3.
            var episodenesPasienter = utvalg.LastUtvalgHReseptOppgjørsdata(mappe, new[] { "P3" }, "e");
            var rekvirentutvalg = utvalg.LastERUtvalgHReseptOppgjørsdata(mappe, new[] { "974589095" });

            Assert.Equal(new long[] { 101, 102, 103 }, alle.Select(h => h.EnkeltregningId));
            Assert.Equal((1980, 1, new DateTime(2024, 1, 15), "974589095"), (alle[0].Fødselsår, alle[0].Kjønn, alle[0].Utleveringsdato, alle[0].Rapporteringsenhet.Rapporteringsenhetsnummer));
            Assert.Null(alle[1].Rapporteringsenhet);
            Assert.Equal(new[] { "P1", "P2" }, episodenesPasienter.Select(h => h.Pasient.Nr));
            Assert.Equal((1975, 2), (episodenesPasienter[1].Fødselsår, episodenesPasienter[1].Kjønn));
            // Rows 101 and 103 both carry 974589095, yet only 101 is expected, so the test expects
            // the selection by reporting unit to be limited to the episodes' patients as well.
            Assert.Equal(101L, Assert.Single(rekvirentutvalg).EnkeltregningId);
        }
    }
}

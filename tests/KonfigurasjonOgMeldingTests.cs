/*
 * Checks reading the user configuration from its CSV files and reading the NPR message through
 * EpisodeRepositoryNPRMelding, including how missing files, parameters and required attributes
 * fail. The message tests start from the shared sample message and edit it as a string before
 * writing it to a temp folder with KopierMelding.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using SYLAVEL.ForNPRMelding;
using Xunit;

namespace SYLAVEL.Tests
{
    /// <summary>
    /// Reading the user configuration (CSV files) and the NPR message, as SYLAVEL.ForNPRMelding
    /// reads them.
    /// </summary>
    public class KonfigurasjonOgMeldingTests
    {
        private static readonly string Eksempel = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Eksempel", "Eksempelmelding.xml"));

        [Fact]
        public void Konfigurasjonen_leses_fra_csv_filene_og_feiler_på_manglende_fil_eller_parameter()
        {
            // The tests edit the files in the folder KopierKonfigurasjon returns; the expected
            // values are those the files hold before any edit.
            var mappe = SærtjenesteOgTjenesteforløpTests.KopierKonfigurasjon();
            var brukerkonfigurasjon = new BrukerkonfigurasjonRepositoryCsvFil().LastBrukerkonfigurasjon(mappe);
            Assert.Equal(("SammeRapporteringsenhet", new DateTime(2024, 1, 1), 0.09m), (brukerkonfigurasjon.Parametere.OrganisatoriskNivå, brukerkonfigurasjon.Parametere.RegelsettDato, brukerkonfigurasjon.Parametere.PoengPerDøgnskille));
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 11, 12, 13 }, brukerkonfigurasjon.KjørejobbsekvensListe);
            Assert.Equal(("Måned", 2), (brukerkonfigurasjon.FinnSTG("S01A").Periode, brukerkonfigurasjon.TFGListe.Count));
            Assert.Equal(new DateTime(2020, 1, 1), brukerkonfigurasjon.KommuneListe.Single(k => k.Nummer == "4601").GyldigFraDato);

            var parametere = Path.Combine(mappe, "SYLAVEL_Parametere.csv");
            var latin1 = Encoding.Latin1;
            var stgListe = Path.Combine(mappe, "SYLAVEL_STGListe.csv");
            // The CSV files are read and rewritten as Latin-1, and the renamed STG containing '+'
            // and 'æ' must be read back unchanged.
            File.WriteAllText(stgListe, File.ReadAllText(stgListe, latin1).Replace("Hjemmedialyse", "Dialyse+opplæring"), latin1);
            Assert.Equal("Dialyse+opplæring", new BrukerkonfigurasjonRepositoryCsvFil().LastBrukerkonfigurasjon(mappe).FinnSTG("S01A").STGNavn);
            // Dropping only the TrimpunktGrense row must make the whole load throw
            // InvalidOperationException.
            File.WriteAllLines(parametere, File.ReadAllLines(parametere, latin1).Where(rad => !rad.StartsWith("TrimpunktGrense")), latin1);
            Assert.Throws<InvalidOperationException>(() => new BrukerkonfigurasjonRepositoryCsvFil().LastBrukerkonfigurasjon(mappe));

            // A second copy is used because the first now lacks a parameter and would fail for
            // that reason before the DRG list is reached.
            var utenListe = SærtjenesteOgTjenesteforløpTests.KopierKonfigurasjon();
            File.Delete(Path.Combine(utenListe, "SYLAVEL_DRGListe.csv"));
            Assert.Contains("SYLAVEL_DRGListe", Assert.ThrowsAny<Exception>(() => new BrukerkonfigurasjonRepositoryCsvFil().LastBrukerkonfigurasjon(utenListe)).Message);
        }

        [Theory]
        [InlineData("51.1")]
        [InlineData("52.1")]
        public void Versjon_51_og_52_leser_pasienten_fra_objektholderen(string versjon)
        {
            // Changes the version from 53.0 and turns each <Pasient ...> into
            // <Objektholder><Pasient ... />, closed by </Objektholder>, so the patient's
            // attributes sit on an empty Pasient and its former children move into Objektholder.
            var melding = Regex.Replace(Eksempel.Replace("versjon=\"53.0\"", $"versjon=\"{versjon}\""), "<Pasient ([^>]*)>", "<Objektholder><Pasient $1 />").Replace("</Pasient>", "</Objektholder>");

            var episoder = new EpisodeRepositoryNPRMelding().LastEpisoder(ForNPRMeldingTests.KopierMelding(melding));

            // Five episodes across patients 100001 and 100002, read through the Objektholder
            // layout.
            Assert.Equal(new[] { "100001", "100001", "100002", "100002", "100002" }, episoder.Select(e => e.Pasient.Nr));
            Assert.Equal(("E1", "JDF10", 7, 1), (episoder[0].EpisodeId, episoder[0].Prosedyrer[0].Koder[0].Verdi, episoder[0].Enheter[0].Type, episoder[0].Enheter[0].ISFRefusjon.Value));
            Assert.NotNull(episoder[0].Avdelingsopphold);
            Assert.Equal(1, episoder[1].Kontakt.Helsepersoner[0].UtførendeHelsepersonell);
        }

        [Fact]
        public void En_episode_uten_påkrevd_attributt_stopper_lesingen()
        {
            var melding = ForNPRMeldingTests.KopierMelding(Eksempel.Replace(" komNrHjem=\"0301\"", ""));

            // string.Replace removes komNrHjem from every element that has it; the test expects
            // the failure to surface as a NullReferenceException exactly, not as a reader error of
            // its own.
            Assert.IsType<NullReferenceException>(Assert.ThrowsAny<Exception>(() => new EpisodeRepositoryNPRMelding().LastEpisoder(melding)));
        }
    }
}

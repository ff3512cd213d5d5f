/*
 * Runs the SYLAVEL engine end to end on small hand-built episodes and checks how episodes merge
 * into stays, how stay points are set, and which configuration or rule faults stop a run. Every
 * case goes through Kjør, which initialises a fresh engine and then starts it with the same
 * configuration.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using Xunit;

namespace SYLAVEL.Tests
{
    /// <summary>
    /// Stay construction, stay points and the engine's own checks, through Initialiser and Start.
    /// </summary>
    [Collection("Motor")]
    public class OppholdOgPoengTests
    {
        /// <summary>
        /// A new engine per call keeps one case's state out of the next.
        /// </summary>
        private static Resultat Kjør(Brukerkonfigurasjon brukerkonfigurasjon, params Episode[] episoder)
        {
            var sylavel = new global::SYLAVEL.SYLAVEL();
            sylavel.Initialiser(brukerkonfigurasjon);
            return sylavel.Start(episoder.ToList(), brukerkonfigurasjon);
        }

        private static Episode Episode(long id, DateTime inn, DateTime ut, string prosedyrekode = "JDF10") => MotorTests.LagEpisode(id, inn, ut, prosedyrekode, true);

        [Fact]
        public void Episoder_samles_til_opphold_innen_tidsgrensen_over_døgnskillet()
        {
            // Episode 1 ends at 23:00 and episode 2 starts at 02:00 the next day, three hours
            // later, so they share a stay; episode 3 starts 30 hours after episode 2 ends and
            // stands alone.
            var resultat = Kjør(MotorTests.LagKonfigurasjon("1,2,3,4"),
                Episode(1, new DateTime(2019, 3, 4, 8, 0, 0), new DateTime(2019, 3, 4, 23, 0, 0)),
                Episode(2, new DateTime(2019, 3, 5, 2, 0, 0), new DateTime(2019, 3, 5, 3, 0, 0)),
                Episode(3, new DateTime(2019, 3, 6, 9, 0, 0), new DateTime(2019, 3, 6, 10, 0, 0)));

            // Sorting the stays and the ids within them makes the check independent of the
            // engine's output order.
            var opphold = resultat.OppholdListe.OrderBy(o => o.Episoder.Min(e => e.Id)).Select(o => o.Episoder.Select(e => e.Id).OrderBy(id => id).ToArray()).ToList();
            Assert.Equal(new[] { new long[] { 1, 2 }, new long[] { 3 } }, opphold);
        }

        [Theory]
        [InlineData("SammeRapporteringsenhet", 2)]
        [InlineData("Uavhengig", 1)]
        public void Organisatorisk_nivå_avgjør_om_enheter_deler_opphold(string nivå, int antallOpphold)
        {
            var brukerkonfigurasjon = MotorTests.LagKonfigurasjon("1,2,3,4");
            brukerkonfigurasjon.Parametere.OrganisatoriskNivå = nivå;
            var annen = Episode(2, new DateTime(2019, 3, 4, 12, 0, 0), new DateTime(2019, 3, 4, 13, 0, 0));
            // Only this episode gets another reporting unit and enterprise number, and it starts
            // an hour after the first ends, so the organisational level alone decides between one
            // stay and two.
            annen.Rapporteringsenhet = new Rapporteringsenhet { Id = 2, Rapporteringsenhetsnummer = "883974832", Foretaksnummer = "983974724" };

            var resultat = Kjør(brukerkonfigurasjon, Episode(1, new DateTime(2019, 3, 4, 8, 0, 0), new DateTime(2019, 3, 4, 11, 0, 0)), annen);

            Assert.Equal(antallOpphold, resultat.OppholdListe.Count);
        }

        [Fact]
        public void Episoder_ved_enhet_uten_ISF_refusjon_velges_bort_og_gir_ikke_opphold()
        {
            var episode = Episode(1, new DateTime(2019, 3, 4, 8, 0, 0), new DateTime(2019, 3, 4, 11, 0, 0));
            // With zero ISF refund on its first unit the episode is marked invalid for stay
            // construction, so no stay is built at all.
            episode.Enheter[0].ISFRefusjon = 0;

            var resultat = Kjør(MotorTests.LagKonfigurasjon("1,2,3,4"), episode);

            Assert.False(episode.Resultat.ErGyldigForOppholdskonstruksjon);
            Assert.Empty(resultat.OppholdListe);
        }

        [Fact]
        public void ISF_poeng_krever_bosted_og_gis_ikke_for_feilgruppe()
        {
            var utenBosted = Episode(1, new DateTime(2019, 3, 4, 8, 0, 0), new DateTime(2019, 3, 4, 11, 0, 0));
            // Municipality 9999 is not a valid ISF residence, so the stay gets no ISF points and
            // is not counted, though its total points remain 1.216.
            utenBosted.FolkeregistrertKommune = "9999";
            // Two months after the first episode, so it forms a separate stay; ZZZ99 groups to DRG
            // 470, which counts as an ISF stay yet earns no ISF points.
            var feilgruppe = Episode(2, new DateTime(2019, 5, 4, 8, 0, 0), new DateTime(2019, 5, 4, 11, 0, 0), "ZZZ99");

            var resultat = Kjør(MotorTests.LagKonfigurasjon("1,2,3,4,5,6,7"), utenBosted, feilgruppe);

            var første = resultat.OppholdListe.Single(o => o.Episoder.Contains(utenBosted));
            Assert.Equal((false, false, 0m, 1.216m), (første.Poeng.ErGyldigBostedForISF, første.Poeng.ErTellendeISFOpphold, første.Poeng.ISFPoeng, første.Poeng.Poengsum));
            var andre = resultat.OppholdListe.Single(o => o.Episoder.Contains(feilgruppe));
            Assert.Equal(("470", true, 0m), (andre.DRGBeregningResultat.DRG.DRGKode, andre.Poeng.ErTellendeISFOpphold, andre.Poeng.ISFPoeng));
        }

        [Fact]
        public void Konsistenssjekken_stopper_dobbelte_koder_og_definisjonskoder_som_mangler_i_listen()
        {
            var dobbel = MotorTests.LagKonfigurasjon("1,2");
            dobbel.DRGListe.Add(new Model.Konfigurasjon.DRG { DRGKode = "288B" });
            // A second 288B entry duplicates the code, and Initialiser must throw and name it in
            // the exception message.
            Assert.Contains("288B", Assert.Throws<SYLAVELException>(() => new global::SYLAVEL.SYLAVEL().Initialiser(dobbel)).Message);

            var mangler = MotorTests.LagKonfigurasjon("1,2");
            mangler.DRGListe.RemoveAll(d => d.DRGKode == "814P");
            Assert.Contains("814P", Assert.Throws<SYLAVELException>(() => new global::SYLAVEL.SYLAVEL().Initialiser(mangler)).Message);
        }

        [Fact]
        public void En_regel_som_feiler_gir_SYLAVELException_og_logges()
        {
            var uten = Episode(1, new DateTime(2019, 3, 4, 8, 0, 0), new DateTime(2019, 3, 4, 11, 0, 0));
            // Without a department stay a rule fails on the missing specialisation, and the engine
            // wraps that error in a SYLAVELException.
            uten.Avdelingsopphold = null;
            var logg = Path.Combine(AppContext.BaseDirectory, "Logg", "SYLAVEL.Tests.log");
            // Only text appended after this length is searched, so log lines from earlier runs
            // cannot satisfy the check; 0 is used when no log exists yet.
            var før = File.Exists(logg) ? File.ReadAllText(logg).Length : 0;

            var feil = Assert.Throws<SYLAVELException>(() => Kjør(MotorTests.LagKonfigurasjon("1"), uten));

            Assert.Contains("er uten gyldig spesialisering", feil.InnerException.Message);
            Assert.Contains("Kjørejobben har feilet!", File.ReadAllText(logg).Substring(før));
        }
    }
}

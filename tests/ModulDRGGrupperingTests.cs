/*
 * Runs module 2 alone with three episode DRG rules on two hand-built episodes and checks the DRG
 * code each gets and the diagnosis list built for grouping. The two episodes differ only in their
 * procedure code, so the different expected DRG codes show that the grouping follows the
 * procedure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Moduler;
using SYLAVEL.Regler;
using Xunit;

namespace SYLAVEL.Tests
{
    [Collection("Motor")]
    public class ModulDRGGrupperingTests
    {
        /// <summary>
        /// Age, discharge mode and length of stay for grouping are set directly on the result; the
        /// episode is a six-hour same-day stay of a 58-year-old with the single condition code E66.
        /// </summary>
        private static Episode LagEpisode(long id, string prosedyrekode)
        {
            var episode = new Episode
            {
                Id = id,
                EpisodeId = id.ToString(),
                InnDatoTid = new DateTime(2019, 3, 1, 8, 0, 0),
                UtDatoTid = new DateTime(2019, 3, 1, 14, 0, 0),
                Pasient = new Pasient { Nr = "1", KjønnKode = 2 },
                Tilstander = new List<Tilstand>
                {
                    new Tilstand { TilstandNr = 1, ErHovedtilstand = true, Koder = new List<Kode> { new Kode { KodeNr = 1, Verdi = "E66", Kodeverk = "D" } } }
                },
                Prosedyrer = new List<Prosedyre>
                {
                    new Prosedyre { ProsedyreNr = 1, Koder = new List<Kode> { new Kode { KodeNr = 1, Verdi = prosedyrekode } } }
                },
                Resultat = new EpisodeResultat(id) { DRGGrupperingAlder = 58, DRGGrupperingAvslutningsmåte = "1", DRGGrupperingVarighet = 0 }
            };
            return episode;
        }

        [Fact]
        public void Modul_2_grupperer_episodene_etter_egne_koder_gjennom_grupperingskomponenten()
        {
            var mappe = Path.Combine(AppContext.BaseDirectory, "Konfigurasjon");
            var brukerkonfigurasjon = new Brukerkonfigurasjon(mappe)
            {
                Parametere = new Parametere { RegelsettDato = new DateTime(2019, 1, 1) },
                KjørejobbsekvensListe = new List<int> { 2 },
                KodeUnntaksListe = new List<KodeUnntak>(),
                DRGListe = new List<Model.Konfigurasjon.DRG>
                {
                    new Model.Konfigurasjon.DRG { Id = 1, DRGKode = "288B", Kostnadsvekt = 1.216m },
                    new Model.Konfigurasjon.DRG { Id = 2, DRGKode = "470", Kostnadsvekt = 0m }
                }
            };
            // The grouper definitions are loaded from the test's Konfigurasjon folder before the
            // module runs.
            DRGKomponent.GenererDrgKomponentListe(Path.Combine(mappe, "DefinitionData_NOR_2016_PR1cN.json"), null, null);
            // The diagnosis list rule is valid from 2014 to 2022, a span that covers the
            // RegelsettDato of 2019 above.
            var modul = new Modul("EpisodeDRGBeregning", 2, new Logger(), new IRegel[]
            {
                new EpisodeDRGGruppering(999),
                new EpisodeDRGGrupperingOppbyggingAvDiagnosekodeListe(98),
                new EpisodeDRGGrupperingOppbyggingAvProsedyrekoderListe()
            });
            var episoder = new List<Episode> { LagEpisode(1, "JDF10"), LagEpisode(2, "ZZZ99") };

            modul.Beregn(episoder, new List<Opphold>(), new List<Særtjeneste>(), new List<HReseptOppgjørsdata>(), new List<Tjenesteforløp>(),
                new List<TjenesteforløpPasientKobling>(), new Konfigurasjon(brukerkonfigurasjon), new RegelGyldighetsperiodeRepository(mappe));

            // Both expected codes are listed in DRGListe above, 470 with cost weight 0.
            Assert.Equal("288B", episoder[0].Resultat.DRGBeregningResultat.DRG.DRGKode);
            // The first pair of the built list carries the episode's only condition code, E66.
            Assert.Equal("E66", episoder[0].DRGGrupperingDiagnosekodeListe[0].Kode1);
            Assert.Equal("470", episoder[1].Resultat.DRGBeregningResultat.DRG.DRGKode);
        }
    }
}

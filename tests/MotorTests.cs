/*
 * Runs the whole engine through Initialiser and Start on three hand-built episodes and checks the
 * DRG codes, the stays built from the episodes and their ISF points. LagKonfigurasjon builds a
 * full configuration in code around the job sequence passed in. LagEpisode builds an episode whose
 * outcome is steered by its dates, its procedure code and whether it has an Avdelingsopphold.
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
    [Collection("Motor")]
    public class MotorTests
    {
        internal static string Mappe => Path.Combine(AppContext.BaseDirectory, "Konfigurasjon");

        internal static Brukerkonfigurasjon LagKonfigurasjon(string kjørejobbsekvens)
        {
            // Of the six episode selection conditions, 1 and 6 count for building stays and only 6
            // is dominant for describing them. DRGListe supplies the cost weights and basis points
            // the point checks compare against; 351O and 470 have neither. The unit combination
            // with DRGTjenestetype ALLE names 974589095, the reporting unit every LagEpisode
            // episode has, and the municipality list holds 0301, their registered municipality.
            return new Brukerkonfigurasjon(Mappe)
            {
                Parametere = new Parametere
                {
                    RegelsettDato = new DateTime(2019, 1, 1),
                    TidsgrenseForEpisoderITimer = 5,
                    OrganisatoriskNivå = "SammeRapporteringsenhet",
                    Kjørejobbsekvens = kjørejobbsekvens,
                    DøgnskilleTerskelMaksimum = 100,
                    DøgnskilleTerskelMinimum = 10,
                    PoengPerDøgnskille = 0.09m,
                    TrimpunktGrense = 20,
                    Inndatatype = "Episode",
                    GyldigPeriodeForISFFraDato = new DateTime(2019, 1, 1),
                    GyldigPeriodeForISFTilDato = new DateTime(2019, 12, 31),
                    DefinisjonsdataForDRG = "DefinitionData_NOR_2016_PR1cN.json",
                    DefinisjonsdataForSTG = "DefinitionData.json",
                    DefinisjonsdataForTFG = "DefinitionData_TFG_001.json",
                    EOCDefinisjonsdataForTjenesteforløp = "EOCDefinitionData.json"
                },
                EpisodeseleksjonVilkårListe = Enumerable.Range(1, 6).Select(nr => new EpisodeseleksjonVilkår { VilkårNr = nr, ErGyldigForOppholdskonstruksjon = nr == 1 || nr == 6, ErDominantForOppholdsbeskrivelse = nr == 6 }).ToList(),
                DRGListe = new List<Model.Konfigurasjon.DRG>
                {
                    new Model.Konfigurasjon.DRG { Id = 1, DRGKode = "288B", Kostnadsvekt = 1.216m, DRGBasispoeng = 1.216m, HDGKode = 12, DRGTjenestetype = "Kirurgisk" },
                    new Model.Konfigurasjon.DRG { Id = 2, DRGKode = "288P", Kostnadsvekt = 0.747m, DRGBasispoeng = 0.747m, HDGKode = 12, DRGTjenestetype = "Kirurgisk" },
                    new Model.Konfigurasjon.DRG { Id = 3, DRGKode = "351O", HDGKode = 12, DRGTjenestetype = "Kirurgisk" },
                    new Model.Konfigurasjon.DRG { Id = 4, DRGKode = "415O", Kostnadsvekt = 0.512m, DRGBasispoeng = 0.512m, HDGKode = 18, DRGTjenestetype = "Kirurgisk" },
                    new Model.Konfigurasjon.DRG { Id = 5, DRGKode = "814P", Kostnadsvekt = 0.035m, DRGBasispoeng = 0.035m, HDGKode = 14, DRGTjenestetype = "Medisinsk" },
                    new Model.Konfigurasjon.DRG { Id = 6, DRGKode = "998O", Kostnadsvekt = 0.023m, HDGKode = 12, DRGTjenestetype = "Medisinsk" },
                    new Model.Konfigurasjon.DRG { Id = 7, DRGKode = "470", HDGKode = 99, DRGTjenestetype = "Feilgruppe" }
                },
                STGListe = new List<STG>(),
                TFGListe = new List<TFG>(),
                KodeUnntaksListe = new List<KodeUnntak>(),
                HelsepersonellOgDRGKombinasjonerListe = new List<HelsepersonellOgDRGKombinasjoner>(),
                EnhetOgDRGKombinasjoner = new List<EnhetOgDRGKombinasjoner> { new EnhetOgDRGKombinasjoner { Organisasjonsnummer = "974589095", DRGTjenestetype = "ALLE" } },
                KommuneListe = new List<Kommune> { new Kommune("0301", "Oslo", new DateTime(2000, 1, 1), new DateTime(2099, 12, 31)) }
            };
        }

        /// <summary>
        /// An episode with an Avdelingsopphold gets Omsorgsnivå 1 and no Kontakt; any other gets
        /// Omsorgsnivå 3 and an empty Kontakt of type 1, so exactly one of the two is set. Each
        /// episode has the single condition code E66 and one procedure code, and its Enhet,
        /// Avdelingsopphold and Kontakt reuse the episode id.
        /// </summary>
        internal static Episode LagEpisode(long id, DateTime inn, DateTime ut, string prosedyrekode, bool avdelingsopphold)
        {
            return new Episode
            {
                Id = id,
                EpisodeId = id.ToString(),
                InnDatoTid = inn,
                UtDatoTid = ut,
                Inntilstand = 1,
                UtTilstand = 1,
                TilSted = 1,
                Omsorgsnivå = avdelingsopphold ? 1 : 3,
                Debitor = 1,
                InnmåteHastegrad = 4,
                FolkeregistrertKommune = "0301",
                Rapporteringsenhet = new Rapporteringsenhet { Id = 1, Rapporteringsenhetsnummer = "974589095", Foretaksnummer = "983974724" },
                Avdelingsopphold = avdelingsopphold ? new Avdelingsopphold { Id = id } : null,
                Kontakt = avdelingsopphold ? null : new Kontakt { Id = id, Type = 1, Aktivitetssted = 1, Helsepersoner = new List<Helseperson>(), Takster = new List<Takst>() },
                Enheter = new List<Enhet> { new Enhet { Id = id, Type = 3, OffisiellAvdelingskode = "5900", ISFRefusjon = 1 } },
                Pasient = new Pasient { Nr = "12345", Fødselsår = 1960, KjønnKode = 2 },
                Tidspunkter = new List<Tidspunkt>(),
                Tilstander = new List<Tilstand>
                {
                    new Tilstand { TilstandNr = 1, Koder = new List<Kode> { new Kode { KodeNr = 1, Verdi = "E66", Kodeverk = "D" } } }
                },
                Prosedyrer = new List<Prosedyre>
                {
                    new Prosedyre { ProsedyreNr = 1, Koder = new List<Kode> { new Kode { KodeNr = 1, Verdi = prosedyrekode } } }
                },
                Resultat = new EpisodeResultat(id)
            };
        }

        [Fact]
        public void Initialiser_og_Start_bygger_opphold_med_DRG_og_poeng_fra_episodene()
        {
            var brukerkonfigurasjon = LagKonfigurasjon("1,2,3,4,5,6,7");
            var sylavel = new global::SYLAVEL.SYLAVEL();
            sylavel.Initialiser(brukerkonfigurasjon);

            // Episode 2 starts two hours after episode 1 ends, within the five-hour
            // TidsgrenseForEpisoderITimer, and the test expects both in one stay; episode 3, in
            // May, stands alone.
            var episoder = new List<Episode>
            {
                LagEpisode(1, new DateTime(2019, 3, 4, 8, 0, 0), new DateTime(2019, 3, 6, 12, 0, 0), "JDF10", true),
                LagEpisode(2, new DateTime(2019, 3, 6, 14, 0, 0), new DateTime(2019, 3, 6, 15, 0, 0), "ZXX00", false),
                LagEpisode(3, new DateTime(2019, 5, 20, 9, 0, 0), new DateTime(2019, 5, 20, 10, 0, 0), "QBJ30", false)
            };

            var resultat = sylavel.Start(episoder, brukerkonfigurasjon);

            // Episode 2's DRG code is not asserted; only episodes 1 and 3 are checked directly.
            Assert.Equal("288B", episoder[0].Resultat.DRGBeregningResultat.DRG.DRGKode);
            Assert.Equal("415O", episoder[2].Resultat.DRGBeregningResultat.DRG.DRGKode);
            Assert.Equal(2, resultat.OppholdListe.Count);
            // Sorted by start time because the order of OppholdListe is not relied on.
            var opphold = resultat.OppholdListe.OrderBy(o => o.InnDatoTid).ToList();
            Assert.Equal(new long[] { 1, 2 }, opphold[0].Episoder.Select(e => e.Id).OrderBy(i => i));
            Assert.Equal("288B", opphold[0].DRGBeregningResultat.DRG.DRGKode);
            // The first stay's points equal 288B's cost weight and basis points of 1.216 even
            // though it spans two days; the May stay gets 415O's 0.512.
            Assert.Equal(1.216m, opphold[0].Poeng.ISFPoeng);
            Assert.Equal(0.512m, opphold[1].Poeng.ISFPoeng);
        }
    }
}

/*
 * Builds fixed in-memory SYLAVEL model objects: one detailed episode, a full user configuration,
 * one stay, one special service, an empty list of service courses, and any number of
 * near-identical episodes from LagYtelsesEpisodeData. The methods share no state, and every call
 * constructs fresh objects, so a caller may change what it gets without affecting later calls. The
 * same patient values recur in the episodes, the stay and the special service, each time as a
 * separate Pasient instance. The 2014 version constant feeds the configuration's DRG component
 * version.
 */
using System;
using System.Collections.Generic;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Støtteklient
{
    using DRG = global::SYLAVEL.Model.Konfigurasjon.DRG;

    internal class DummyData
    {
        /// <summary>
        /// Assigned to Parametere.DRGKomponentProduktversjon in LastBrukerkonfigurasjon.
        /// </summary>
        internal const string DRGKomponentProduktversjon2014 = "NOR 2014 PR1cFx64bit 2014-10-13";
        internal const string DRGKomponentProduktversjon2016 = "NOR 2016 PR1aN 2016-01-25";

        /// <summary>
        /// Returns a list holding one episode with a reporting unit, in and out times, one
        /// timestamp, one unit, a patient, two conditions and one procedure, plus an empty
        /// Avdelingsopphold. The stay runs from 2015-04-02 07:45 to 2015-04-05 11:00, which is 3
        /// days, 3 hours and 15 minutes, inside the 2015 ISF period set in LastBrukerkonfigurasjon.
        /// </summary>
        internal List<Episode> LastEpisoder()
        {
            return new List<Episode>()
            {
                new Episode()
                {
                    // The numeric Id, the string EpisodeId and the EpisodeResultat constructor
                    // argument all carry 421074494; keep the three equal if the number changes, as
                    // EpisodeRepository.LastEpisoder also builds each result from the episode Id.
                    Id = 421074494,
                    EpisodeId = "421074494",
                    Rapporteringsenhet = new Rapporteringsenhet()
                    {
                        Id = 1,
                        Rapporteringsenhetsnummer = "977777777"
                    },
                    InnDatoTid = DateTime.Parse("2015-04-02T07:45:00"),
                    UtDatoTid = DateTime.Parse("2015-04-05T11:00:00"),
                    Inntilstand = 1,
                    Omsorgsnivå = 1,
                    Tidspunkter = new List<Tidspunkt>()
                    {
                        new Tidspunkt()
                        {
                            // The single timestamp has Type 2 and the same value as UtDatoTid,
                            // 2015-04-05 11:00; DateTime.Parse reads these strings without an
                            // offset, so they get DateTimeKind.Unspecified.
                            Id = 1,
                            Type = 2,
                            Verdi = DateTime.Parse("2015-04-05T11:00:00")
                        }
                    },
                    UtTilstand = 1,
                    TilSted = 1,
                    Debitor = 1,     
                    Avdelingsopphold = new Avdelingsopphold(),
                    Enheter = new List<Enhet>()
                    {
                        new Enhet()
                        {
                            // One unit with department code 5900; the episodes from
                            // LagYtelsesEpisodeData reuse that code but leave Type and ISFRefusjon
                            // unset.
                            Id = 1,
                            OffisiellAvdelingskode = "5900",
                            Type = 3,
                            ISFRefusjon = 1
                        }
                    },
                    Pasient = new Pasient()
                    {
                        Nr = "82507000647",
                        Fødselsår = 1960,
                        KjønnKode = 2
                    },
                    Tilstander = new List<Tilstand>()
                    {
                        new Tilstand()
                        {
                            // Two conditions with codes numbered 1 to 3 within each; the values
                            // follow the pattern A<condition>_<code>, so A2_3 is code 3 of
                            // condition 2, and all of them use Kodeverk D.
                            TilstandNr = 1,
                            Koder = new List<Kode>()
                            {
                                new Kode()
                                {
                                     KodeNr = 1,
                                     Verdi = "A1_1",
                                     Kodeverk = "D"
                                },
                                new Kode()
                                {
                                     KodeNr = 2,
                                     Verdi = "A1_2",
                                     Kodeverk = "D"
                                },
                                new Kode()
                                {
                                     KodeNr = 3,
                                     Verdi = "A1_3",
                                     Kodeverk = "D"
                                }
                            }
                        },
                        new Tilstand()
                        {
                            TilstandNr = 2,
                            Koder = new List<Kode>()
                            {
                                new Kode()
                                {
                                     KodeNr = 1,
                                     Verdi = "A2_1",
                                     Kodeverk = "D"
                                },
                                new Kode()
                                {
                                     KodeNr = 2,
                                     Verdi = "A2_2",
                                     Kodeverk = "D"
                                },
                                new Kode()
                                {
                                     KodeNr = 3,
                                     Verdi = "A2_3",
                                     Kodeverk = "D"
                                }
                            }
                        }
                    },
                    Prosedyrer = new List<Prosedyre>()
                    {
                        new Prosedyre()
                        {
                            // One procedure with the single code QBJ30; unlike the condition codes
                            // it sets no Kodeverk, so that property keeps its default.
                            ProsedyreNr = 1,
                            Koder = new List<Kode>()
                            {
                                new Kode()
                                {
                                    KodeNr = 1,
                                    Verdi = "QBJ30"
                                }
                            }
                        }
                    },
                    Resultat = new EpisodeResultat(421074494)
                }
            };
        }

        /// <summary>
        /// Returns a configuration for the given folder path, which goes straight to the
        /// Brukerkonfigurasjon constructor with no checks here. Besides the parameters, it fills
        /// the job sequence list, six episode selection conditions, seven DRG entries and one code
        /// exception, B95. That exception is described as excluding codes from the DRG grouping
        /// input string. The Døgnskille thresholds run from 10 to 100 with PoengPerDøgnskille
        /// 0.09m, and RituellOmskjæring_Poengfradrag is the double -0.19 cast to decimal, giving
        /// -0.19m.
        /// </summary>
        internal Brukerkonfigurasjon LastBrukerkonfigurasjon(string konfigurasjonMappesti)
        {
            // The ISF period spans 2015-01-01 to 2015-12-31 and covers both the April 2015 episode
            // and the January to March 2015 generated episodes, while RegelsettDato is 2017-01-01.
            // Kjørejobbsekvens holds steps 1 to 8 as a comma-separated string, and
            // KjørejobbsekvensListe below holds the same numbers as a list. Nothing here derives
            // one from the other, so both must be edited together.
            return new Brukerkonfigurasjon(konfigurasjonMappesti)
            {
                Parametere = new Parametere()
                {
                    Id = 1,
                    RegelsettDato = new DateTime(2017, 1, 1),
                    TidsgrenseForEpisoderITimer = 5,
                    OrganisatoriskNivå = "SammeRapporteringsenhet",
                    DRGKomponentProduktversjon = DRGKomponentProduktversjon2014,
                    Kjørejobbsekvens = "1,2,3,4,5,6,7,8",
                    DøgnskilleTerskelMaksimum = 100,
                    DøgnskilleTerskelMinimum = 10,
                    PoengPerDøgnskille = 0.09m,
                    TrimpunktGrense = 20,
                    Inndatatype = "Episode",
                    GyldigPeriodeForISFFraDato = new DateTime(2015, 1, 1),
                    GyldigPeriodeForISFTilDato = new DateTime(2015, 12, 31),
                    LagreDRGGrupperingStreng = true,
                    OppholdsgrupperingMedUtvalgteProsedyrer = true,
                    RituellOmskjæring_Poengfradrag = (decimal)-0.19,
                    DefinisjonsdataForSTG = "DefinitionData.json",
                    DefinisjonsdataForDRG = "DefinitionData_NOR_2016_PR1cN.json",
                    DefinisjonsdataForTFG = "DefinitionData_TFG_001.json",
                    EOCDefinisjonsdataForTjenesteforløp = "EOCDefinitionData.json"
                },
                KjørejobbsekvensListe = new List<int>() { 1, 2, 3, 4, 5, 6, 7, 8 },
                EpisodeseleksjonVilkårListe = new List<EpisodeseleksjonVilkår>()
                {
                    new EpisodeseleksjonVilkår()
                    {
                        // Conditions 1 to 6: only 1 and 6 are valid for stay construction, only 6
                        // is dominant for the stay description, and 2 to 5 have both flags false.
                        VilkårNr = 1,
                        ErGyldigForOppholdskonstruksjon = true,
                        ErDominantForOppholdsbeskrivelse = false
                    },
                    new EpisodeseleksjonVilkår()
                    {
                        VilkårNr = 2,
                        ErGyldigForOppholdskonstruksjon = false,
                        ErDominantForOppholdsbeskrivelse = false
                    },
                    new EpisodeseleksjonVilkår()
                    {
                        VilkårNr = 3,
                        ErGyldigForOppholdskonstruksjon = false,
                        ErDominantForOppholdsbeskrivelse = false
                    },
                    new EpisodeseleksjonVilkår()
                    {
                        VilkårNr = 4,
                        ErGyldigForOppholdskonstruksjon = false,
                        ErDominantForOppholdsbeskrivelse = false
                    },
                    new EpisodeseleksjonVilkår()
                    {
                        VilkårNr = 5,
                        ErGyldigForOppholdskonstruksjon = false,
                        ErDominantForOppholdsbeskrivelse = false
                    },
                    new EpisodeseleksjonVilkår()
                    {
                        VilkårNr = 6,
                        ErGyldigForOppholdskonstruksjon = true,
                        ErDominantForOppholdsbeskrivelse = true
                    }
                },
                DRGListe = new List<DRG>()
                {
                    new DRG
                    {
                        // Seven DRG entries. The four HDG 12 entries (998O, 288P, 288B and 351O)
                        // are valid for secondary rehabilitation, and the HDG 18, 14 and 99
                        // entries are not. Kostnadsvekt equals DRGBasispoeng in every entry except
                        // 998O, whose weight is 0.023 with 0 base points. The casts turn double
                        // literals such as 0.747 into the decimal 0.747.
                        Id = 1,
                        DRGKode = "998O",
                        HDGKode = 12,
                        DRGNavn = "Grupperettet pasientopplæring",
                        Kostnadsvekt = (decimal) 0.023,
                        DRGBasispoeng = (decimal) 0,
                        ErGyldigForSekundærRehabilitering = true
                    },
                    new DRG
                    {
                        DRGKode = "288P",
                        DRGNavn = "Andre operasjoner for adipositas, dagkirurgisk behandling",
                        HDGKode = 12,
                        Kostnadsvekt = (decimal) 0.747,
                        DRGBasispoeng = (decimal) 0.747,
                        ErGyldigForSekundærRehabilitering = true
                    },
                    new DRG
                    {
                        Id = 2,
                        DRGKode = "288B",
                        DRGNavn = "Andre operasjoner for adipositas",
                        HDGKode = 12,
                        Kostnadsvekt = (decimal) 1.216,
                        DRGBasispoeng = (decimal) 1.216,
                        ErGyldigForSekundærRehabilitering = true
                    },
                    new DRG
                    {
                        Id = 3,
                        DRGKode = "351O",
                        DRGNavn = "Sterilisering av menn, dagkirurgisk behandling",
                        HDGKode = 12,
                        Kostnadsvekt = (decimal) 0,
                        DRGBasispoeng = (decimal) 0,
                        ErGyldigForSekundærRehabilitering = true
                    },
                    new DRG
                    {
                        Id = 4,
                        DRGKode = "415O",
                        DRGNavn = "Op ved sykdommer i HDG 18, dagkirurgisk behandling",
                        HDGKode = 18,
                        Kostnadsvekt = (decimal) 0.512,
                        DRGBasispoeng = (decimal) 0.512,
                        ErGyldigForSekundærRehabilitering = false
                    },
                    new DRG
                    {
                        Id = 4,
                        DRGKode = "814P",
                        DRGNavn = "Annen helsehjelp ifm spontanabort og komplikasjoner etter abort",
                        HDGKode = 14,
                        Kostnadsvekt = (decimal) 0.035,
                        DRGBasispoeng = (decimal) 0.035,
                        ErGyldigForSekundærRehabilitering = false
                    },
                    new DRG
                    {
                        Id = 5,
                        DRGKode = "470",
                        DRGNavn = "Ikke grupperbar pga manglende opplysninger",
                        HDGKode = 99,
                        Kostnadsvekt = (decimal) 0.0,
                        DRGBasispoeng = (decimal) 0.0,
                        ErGyldigForSekundærRehabilitering = false
                    }
                },
                KodeUnntaksListe = new List<KodeUnntak>()
                {
                    new KodeUnntak("B95", "Eksklusjon av koder fra inputstrengen for DRG-gruppering")
                }
            };
        }

        /// <summary>
        /// Generates antallEpisoder episodes, and a count of zero or less skips the loop and
        /// returns an empty list. Only the index varies between episodes. All of them run from
        /// 2015-01-02 to 2015-03-01 at midnight, which is 58 days, with kommune 0125, AlderIDager
        /// 1235, condition E881 and procedure QBJ30.
        /// </summary>
        internal List<Episode> LagYtelsesEpisodeData(int antallEpisoder)
        {
            var result = new List<Episode>();

            // Indexes start at 0, so a count of 3 gives episodes 0, 1 and 2.
            for (int i = 0; i < antallEpisoder; i++)
            {
                // Everything is constructed inside the loop, so each episode owns its own
                // reporting unit, patient, unit and code objects even where the values match. For
                // i = 3 this gives EpisodeId "3", a Rapporteringsenhet with Id 3 and number "3",
                // and a Resultat built with 3. The numeric Id is not set and keeps its default.
                Episode episode = new Episode()
                {
                    EpisodeId = i.ToString(),
                    Rapporteringsenhet = new Rapporteringsenhet()
                    {
                        Id = i,
                        Rapporteringsenhetsnummer = i.ToString(),
                    },
                    InnDatoTid = new DateTime(2015, 1, 2),
                    UtDatoTid = new DateTime(2015, 3, 1),
                    UtTilstand = 1,
                    TilSted = 1,
                    FolkeregistrertKommune = "0125",
                    AlderIDager = 1235,
                    Avdelingsopphold = new Avdelingsopphold(),
                    Enheter = new List<Enhet>()
                    {
                        new Enhet()
                        {
                            // Every generated episode gets unit Id 1, even though the reporting
                            // unit Id follows the index.
                            Id = 1,
                            OffisiellAvdelingskode = "5900"
                        }
                    },
                    Pasient = new Pasient()
                    {
                        Nr = "82507000647",
                        Fødselsår = 1960,
                        KjønnKode = 2
                    },
                    Tilstander = new List<Tilstand>()
                    {
                        new Tilstand()
                        {
                            // A single condition coded E881 with no Kodeverk, unlike the D-coded
                            // conditions in LastEpisoder.
                            TilstandNr = 1,
                            Koder = new List<Kode>()
                            {
                                new Kode()
                                {
                                     KodeNr = 1,
                                     Verdi = "E881"
                                }
                            }
                        }
                    },
                    Prosedyrer = new List<Prosedyre>()
                    {
                        new Prosedyre()
                        {
                            // Same single QBJ30 procedure as the detailed episode.
                            ProsedyreNr = 1,
                            Koder = new List<Kode>()
                            {
                                new Kode()
                                {
                                    KodeNr = 1,
                                    Verdi = "QBJ30"
                                }
                            }
                        }
                    },
                    Resultat = new EpisodeResultat(i)
                };

                result.Add(episode);
            }
            return result;
        }

        /// <summary>
        /// Returns one stay, Id 1, with the shared patient values and one DRG grouping procedure
        /// code, xx10; every other Opphold property keeps its default.
        /// </summary>
        internal List<Opphold> LastOpphold()
        {
            return new List<Opphold>()
            {
                new Opphold()
                {
                    Id = 1,
                    Pasient = new Pasient()
                    {
                        Nr = "82507000647",
                        Fødselsår = 1960,
                        KjønnKode = 2
                    },
                    DRGGrupperingProsedyrekodeListe = new List<string>()
                    {
                        "xx10"
                    }
                }
            };
        }

        /// <summary>
        /// Returns one special service, Id 2, with the shared patient values and nothing else set.
        /// </summary>
        internal List<Særtjeneste> LastSærtjenester()
        {
            return new List<Særtjeneste>()
            {
                new Særtjeneste()
                {
                    Id = 2,
                    Pasient = new Pasient()
                    {
                        Nr = "82507000647",
                        Fødselsår = 1960,
                        KjønnKode = 2
                    },
                }
            };
        }

        /// <summary>
        /// Returns a new empty list, so callers iterate over zero service courses rather than
        /// receive null.
        /// </summary>
        internal List<Tjenesteforløp> LastTjenesteforløp()
        {
            var tjenesteforløpListe = 
                new List<Tjenesteforløp>();
            return tjenesteforløpListe;
        }
    }
}

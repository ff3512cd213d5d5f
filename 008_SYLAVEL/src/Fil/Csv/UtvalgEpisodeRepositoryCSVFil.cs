/*
 * Loads episode, procedure and condition rows from semicolon-separated text read through
 * FilAksess, and turns the episode rows whose key column matches a given selection into Episode
 * objects. Procedure and condition rows are first grouped into dictionaries keyed by episode id,
 * and each selected episode takes its lists from them. When the selection type is "pasient", the
 * matched raw episode rows and flattened procedure and condition lines are also collected and
 * written to three timestamped CSV files in the same folder, sorted by episode id. Each loading
 * and building stage is timed and logged through the shared logger.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using SYLAVEL.Logg;
using SYLAVEL.Model;

namespace SYLAVEL.Fil.Csv
{
    /// <summary>
    /// Every Last* helper creates its own FilAksess for the folder and nothing is cached between
    /// calls, so each LastUtvalg call reads all inputs again.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class UtvalgEpisodeRepositoryCSVFil
    {
        public static int EpisodeId;
        /// <summary>
        /// Static, so each constructor call replaces the logger for every instance; the logger of
        /// the most recently constructed instance is the one all instances use.
        /// </summary>
        private static ILogger _logger = null;

        public UtvalgEpisodeRepositoryCSVFil(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Returns one Episode per data row of the episode input whose selection column is
        /// contained in utvalgListe. The first row of each input is treated as a header and
        /// skipped. The result order is not the input order, because rows are processed in parallel
        /// and collected in a ConcurrentBag.
        /// </summary>
        public List<Episode> LastUtvalg(string mappesti, string utvalgType, IEnumerable<string> utvalgListe)
        {
            _logger.Info("Leser episoder fra fil");
            var sw = System.Diagnostics.Stopwatch.StartNew();
            var episodeListe = LastEpisodeData2(mappesti);
            _logger.Info($"Tidsforbruk lesing av episoder: {sw.Elapsed}");
            sw.Restart();

            _logger.Info("Leser prosedyredata fra fil");
            // Procedure and condition rows are materialized as lists because the builders take
            // IReadOnlyList and skip or index into them.
            var prosedyreListe = LastProsedyreData(mappesti);
            _logger.Info($"Tidsforbruk lesing av prosedyrer: {sw.Elapsed}");
            sw.Restart();

            _logger.Info("Leser tilstander fra fil");
            var tilstanderListe = LastTilstanderData(mappesti);
            _logger.Info($"Tidsforbruk lesing av tilstander: {sw.Elapsed}");
            sw.Restart();

            _logger.Info("Bygger prosedyreliste");
            // The dictionaries are built before the parallel loop and only read inside it, which
            // concurrent readers of an unchanged Dictionary support.
            var prosedyrer = ByggProsedyredata(prosedyreListe);
            _logger.Info($"Tidsforbruk bygging av prosedyreliste: {sw.Elapsed}");
            sw.Restart();

            _logger.Info("Bygger tilstandsliste");
            var tilstander = ByggTilstanderData(tilstanderListe);
            _logger.Info($"Tidsforbruk bygging av tilstandsliste: {sw.Elapsed}");
            sw.Restart();
            sw.Restart();
            _logger.Info("Bygger episodedata");

            var episoder = new System.Collections.Concurrent.ConcurrentBag<Episode>();
            // Picks the column compared with the selection: for "pasient" column 3, the value that
            // becomes Pasient.Nr; for any other type column 1, the value that becomes
            // Rapporteringsenhetsnummer. So a selection of "12345" with type "enhet" matches rows
            // whose column 1 is exactly "12345".
            int valgtKolonne = utvalgType == "pasient" ? 3 : 1;
            var valgtUtvalgEpisodeListe = new List<string>();
            // Both header lines match the layout written by HentTilstanderOgProsedyrer, with the
            // episode id first so SorterListe can key every line on its first field.
            var valgtUtvalgProsedyreListe = new List<string>()
            {
                "CSVEpisodeID;ProsedyreNr;KodeNr;Kodeverdi;Kodeverk"
            };
            var valgtUtvalgTilstandListe = new List<string>()
            {
                "CSVEpisodeID;TilstandNr;Akse;KodeNr;Kodeverdi;Kodeverk"
            };
            // One lock guards all three output lists, since they are plain List<string> instances
            // appended to from the parallel workers.
            var utvalgLås = new object();
            // The episode header is copied only in pasient mode, so outside that mode the episode
            // list stays empty and no result files are written.
            if (episodeListe != null && episodeListe.Count() > 0 && utvalgType == "pasient")
            {
                valgtUtvalgEpisodeListe.Add(episodeListe.First());
            }

            // A malformed row, such as one with too few fields or a non-numeric required field,
            // stops the loop; the error surfaces from Parallel.ForEach as an AggregateException.
            System.Threading.Tasks.Parallel.ForEach(episodeListe.Skip(1), rad =>
            {
                var kolonne = rad.Split(';');

                // Enumerable.Contains uses the collection's own lookup when it has one, so a
                // HashSet gives constant-time checks while a List is scanned once per row.
                if (!utvalgListe.Contains(kolonne[valgtKolonne])) { return; }
                if (utvalgType == "pasient")
                {
                    lock (utvalgLås)
                    {
                        // The raw row is kept unchanged, so the episode result file has exactly
                        // the input's columns.
                        valgtUtvalgEpisodeListe.Add(rad);
                    }
                }

                int episodeId = Convert.ToInt32(kolonne[0]);
                // Columns 0, 4, 5, 8, 10 and 12 are converted without an empty check and must hold
                // values; most other optional fields become null when empty. A row needs at least
                // 38 fields because column 37 is read. Dates go through DateTime.Parse, which
                // follows the current culture.
                var episode = new Episode()
                {
                    Id = episodeId,
                    Rapporteringsenhet = string.IsNullOrEmpty(kolonne[1]) ? null : new Rapporteringsenhet()
                    {
                        Rapporteringsenhetsnummer = kolonne[1],
                        Foretaksnummer = !string.IsNullOrEmpty(kolonne[2]) ? kolonne[2] : null
                    },
                    AlderIDager = string.IsNullOrEmpty(kolonne[7]) ? null : Convert.ToInt32(kolonne[7]),
                    Avdelingsopphold = string.IsNullOrEmpty(kolonne[19]) ? null : new Avdelingsopphold()
                    {
                        Id = Convert.ToInt32(kolonne[19]),
                    },
                    Debitor = Convert.ToInt32(kolonne[8]),
                    EpisodeId = kolonne[6],
                    FolkeregistrertKommune = kolonne[9],
                    InnDatoTid = DateTime.Parse(kolonne[10]),
                    UtDatoTid = string.IsNullOrEmpty(kolonne[11]) ? null : DateTime.Parse(kolonne[11]),
                    Omsorgsnivå = Convert.ToInt32(kolonne[12]),
                    TilSted = string.IsNullOrEmpty(kolonne[14]) ? null : Convert.ToInt32(kolonne[14]),
                    Inntilstand = string.IsNullOrEmpty(kolonne[15]) ? null : Convert.ToInt32(kolonne[15]),
                    UtTilstand = string.IsNullOrEmpty(kolonne[16]) ? null : Convert.ToInt32(kolonne[16]),
                    InnmåteHastegrad = string.IsNullOrEmpty(kolonne[37]) ? null : Convert.ToInt32(kolonne[37]),
                    Pasient = new Pasient()
                    {
                        Fødselsår = Convert.ToInt32(kolonne[4]),
                        KjønnKode = Convert.ToInt32(kolonne[5]),
                        Nr = kolonne[3]
                    },
                    Kontakt = string.IsNullOrEmpty(kolonne[20]) ? null : new Kontakt()
                    {
                        Id = Convert.ToInt32(kolonne[20]),
                        Aktivitetssted = Convert.ToInt32(kolonne[22]),
                        Aktivitetstype = string.IsNullOrEmpty(kolonne[23]) ? null : Convert.ToInt32(kolonne[23]),
                        IndirekteAktivitet = string.IsNullOrEmpty(kolonne[24]) ? null : Convert.ToInt32(kolonne[24]),
                        Type = Convert.ToInt32(kolonne[21])
                    },
                    Resultat = new EpisodeResultat(episodeId),
                    Enheter = string.IsNullOrEmpty(kolonne[25]) ? null : new List<Enhet>()
                    {
                        new Enhet()
                        {
                            // Enhet is created only when column 25 is non-empty, and then columns
                            // 25 and 27 must parse as integers.
                            ISFRefusjon = Convert.ToInt32(kolonne[27]),
                            OffisiellAvdelingskode = kolonne[26],
                            Type = Convert.ToInt32(kolonne[25]),
                            Episode = new Episode()
                            {
                                Id = episodeId
                            }
                        }
                    }
                };

                // Helsepersoner and Takster lists exist only when a Kontakt exists. They hold up
                // to two health workers (columns 28/29 and 30/31) and up to five takst numbers
                // (columns 32 to 36), and empty columns are skipped.
                if (episode.Kontakt != null)
                {
                    episode.Kontakt.Helsepersoner = new List<Helseperson>();
                    // The worker id decides whether the entry exists: with column 28 empty and
                    // column 29 set, no worker is added and the role is ignored.
                    if (!string.IsNullOrEmpty(kolonne[28]))
                    {
                        Helseperson helseperson = new Helseperson()
                        {
                            OpphavEpisode = new Episode()
                            {
                                Id = episodeId
                            },
                            Rolle = string.IsNullOrEmpty(kolonne[29]) ? null : Convert.ToInt32(kolonne[29]),
                            UtførendeHelsepersonell = Convert.ToInt32(kolonne[28])
                        };
                        episode.Kontakt.Helsepersoner.Add(helseperson);
                    }
                    if (!string.IsNullOrEmpty(kolonne[30]))
                    {
                        Helseperson helseperson = new Helseperson()
                        {
                            OpphavEpisode = new Episode()
                            {
                                Id = episodeId
                            },
                            Rolle = string.IsNullOrEmpty(kolonne[31]) ? null : Convert.ToInt32(kolonne[31]),
                            UtførendeHelsepersonell = Convert.ToInt32(kolonne[30])
                        };
                        episode.Kontakt.Helsepersoner.Add(helseperson);
                    }

                    episode.Kontakt.Takster = new List<Takst>();
                    if (!string.IsNullOrEmpty(kolonne[32]))
                    {
                        Takst takst = new Takst()
                        {
                            OpphavEpisode = new Episode()
                            {
                                Id = episodeId
                            },
                            Takstnummer = kolonne[32]
                        };
                        episode.Kontakt.Takster.Add(takst);
                    }
                    if(!string.IsNullOrEmpty(kolonne[33]))
                    {
                        Takst takst = new Takst()
                        {
                            OpphavEpisode = new Episode()
                            {
                                Id = episodeId
                            },
                            Takstnummer = kolonne[33]
                        };
                        episode.Kontakt.Takster.Add(takst);
                    }
                    if (!string.IsNullOrEmpty(kolonne[34]))
                    {
                        Takst takst = new Takst()
                        {
                            OpphavEpisode = new Episode()
                            {
                                Id = episodeId
                            },
                            Takstnummer = kolonne[34]
                        };
                        episode.Kontakt.Takster.Add(takst);
                    }
                    if(!string.IsNullOrEmpty(kolonne[35]))
                    {
                        Takst takst = new Takst()
                        {
                            OpphavEpisode = new Episode()
                            {
                                Id = episodeId
                            },
                            Takstnummer = kolonne[35]
                        };
                        episode.Kontakt.Takster.Add(takst);
                    }
                    if (!string.IsNullOrEmpty(kolonne[36]))
                    {
                        Takst takst = new Takst()
                        {
                            OpphavEpisode = new Episode()
                            {
                                Id = episodeId
                            },
                            Takstnummer = kolonne[36]
                        };
                        episode.Kontakt.Takster.Add(takst);
                    }
                }

                // Tidspunkter is created for every episode but gets an entry only when column 17
                // holds a date, and then column 18 must hold an integer type.
                episode.Tidspunkter = new List<Tidspunkt>();
                if (!string.IsNullOrEmpty(kolonne[17]))
                {
                    Tidspunkt tidspunkt = new Tidspunkt()
                    {
                        Type = Convert.ToInt32(kolonne[18]),
                        Verdi = DateTime.Parse(kolonne[17])
                    };
                    episode.Tidspunkter.Add(tidspunkt);
                }

                // Ids missing from a dictionary get a fresh empty list; found ids get the
                // dictionary's own list object, so episodes with the same id share one list
                // instance. The int id converts implicitly to the long key.
                episode.Tilstander = tilstander.ContainsKey(episodeId) ? tilstander[episodeId] : new List<Tilstand>();
                episode.Prosedyrer = prosedyrer.ContainsKey(episodeId) ? prosedyrer[episodeId] : new List<Prosedyre>();
                // Running this under the lock keeps each episode's procedure and condition lines
                // adjacent; the stable sort when writing then keeps them together in the order
                // they were collected.
                if (utvalgType == "pasient")
                {
                    lock (utvalgLås)
                    {
                        HentTilstanderOgProsedyrer(episode, valgtUtvalgProsedyreListe, valgtUtvalgTilstandListe);
                    }
                }

                episoder.Add(episode);
            });
            // Count > 1 means the header plus at least one matched episode, which can only happen
            // in pasient mode. The procedure and condition files are written in that case even if
            // they hold only their header line.
            if (valgtUtvalgEpisodeListe.Count > 1)
            {
                SkrivTilUtvalgFil(valgtUtvalgEpisodeListe, mappesti, "_@Episode");
                SkrivTilUtvalgFil(valgtUtvalgProsedyreListe, mappesti, "_@Prosedyre");
                SkrivTilUtvalgFil(valgtUtvalgTilstandListe, mappesti, "_@Tilstand");
            }
            sw.Stop();
            _logger.Info($"Tidsforbruk bygging av episodedata: {sw.Elapsed}");
            _logger.Info("-----------------------------------------------------------------------");
            // The counts include each list's header line: one matched episode with two procedures
            // logs 2 episodes and 3 procedures. Outside pasient mode the episode count is 0 and
            // the other two counts are 1.
            _logger.Info($"Antall episoder: {valgtUtvalgEpisodeListe.Count}");
            _logger.Info($"Antall prosedyrer: {valgtUtvalgProsedyreListe.Count}");
            _logger.Info($"Antall tilstander: {valgtUtvalgTilstandListe.Count}");
            _logger.Info("-----------------------------------------------------------------------");

            return episoder.ToList();
        }

        /// <summary>
        /// Flattens each procedure and condition of the episode into a semicolon line matching the
        /// headers built in LastUtvalg. Only the first code of each is written, so extra codes
        /// grouped by the builders do not reach the result files. The caller holds the lock that
        /// guards both lists.
        /// </summary>
        private void HentTilstanderOgProsedyrer(Episode episode, List<string> valgtUtvalgProsedyreListe, List<string> valgtUtvalgTilstanderListe)
        {
            if (episode.Prosedyrer.Count() > 0)
            {
                foreach (var prosedyre in episode.Prosedyrer)
                {
                    var linje = prosedyre.OpphavEpisode.Id.ToString() + ";"
                        + prosedyre.ProsedyreNr.ToString() + ";"
                        + prosedyre.Koder[0].KodeNr.ToString() + ";"
                        + prosedyre.Koder[0].Verdi + ";"
                        + prosedyre.Koder[0].Kodeverk;
                    valgtUtvalgProsedyreListe.Add(linje);
                }
            }

            if (episode.Tilstander.Count() > 0)
            {
                foreach (var tilstand in episode.Tilstander)
                {
                    // A null Akse prints as an empty field, so episode 5, condition 1, no axis and
                    // code number 1 give a line starting "5;1;;1;".
                    var linje = tilstand.OpphavEpisode.Id.ToString() + ";"
                        + tilstand.TilstandNr.ToString() + ";"
                        + tilstand.Akse.ToString() + ";"
                        + tilstand.Koder[0].KodeNr.ToString() + ";"
                        + tilstand.Koder[0].Verdi + ";"
                        + tilstand.Koder[0].Kodeverk;
                    valgtUtvalgTilstanderListe.Add(linje);
                }
            }
        }

        /// <summary>
        /// Sorts the lines by their leading id and writes them to a file named by listeType, then
        /// yyyyMMdd_HHmm, then ".csv", in the same folder. An existing file of that name is
        /// overwritten, so two runs within the same minute replace each other's output.
        /// Encoding.UTF8 writes a byte order mark at the start.
        /// </summary>
        private void SkrivTilUtvalgFil(List<string> utvalgListe, string mappesti, string listeType)
        {
            var sortertListe = SorterListe(utvalgListe);

            _logger.LogMemory($"Minneforbruk før skriving av {listeType} resultat fil");
            using (var filHåndterer = new StreamWriter(Path.Combine(mappesti, $"{listeType}{DateTime.Now:yyyyMMdd_HHmm}.csv"), false, System.Text.Encoding.UTF8, bufferSize: 65536))
            {
                // OrderBy is stable: the header has key 0 and comes first, so it stays ahead of
                // any row also keyed 0, and rows sharing an episode id keep their collected order.
                foreach (var rad in sortertListe.OrderBy(tuple => tuple.Item1).ToList())
                {
                    filHåndterer.WriteLine(rad.Item2);
                }
            }

            utvalgListe = null;
            _logger.LogMemory($"Minneforbruk etter skriving av {listeType} resultat fil");
        }


        /// <summary>
        /// Pairs each line with the integer parsed from its first field. The first line is taken as
        /// the header and keyed 0, and lines whose first field does not parse also get 0 because
        /// TryParse sets its out value to 0 on failure. The list must not be empty, since First
        /// throws on an empty sequence.
        /// </summary>
        private List<Tuple<int, string>> SorterListe(List<string> utvalgListe)
        {
            var returListe = new List<Tuple<int, string>>()
            {
                new Tuple<int, string>(0, utvalgListe.First())
            };

            foreach (var rad in utvalgListe.Skip(1))
            {
                var celleliste = rad.Split(';');
                int.TryParse(celleliste.First(), out int id);

                returListe.Add(new Tuple<int, string>(id, rad));
            }

            return returListe;
        }

        /// <summary>
        /// Reads the episode input through LesFil and returns an array, while LastEpisodeData2
        /// reads the same input name through LesFil2.
        /// </summary>
        private string[] LastEpisodeData(string mappesti)
        {
            var filaksess = new FilAksess(mappesti);
            return filaksess.LesFil("Episode", true);
        }

        /// <summary>
        /// Follows the same loader pattern as the others, with input name SYLAVEL_Pasient.
        /// </summary>
        private static IEnumerable<string> LastPasientUtvalgData(string mappesti)
        {
            var filaksess = new FilAksess(mappesti);
            return filaksess.LesFil2("SYLAVEL_Pasient", true);
        }

        /// <summary>
        /// Follows the same loader pattern, with input name SYLAVEL_Enhet.
        /// </summary>
        private static IEnumerable<string> LastEnhetUtvalgData(string mappesti)
        {
            var filaksess = new FilAksess(mappesti);
            return filaksess.LesFil2("SYLAVEL_Enhet", true);
        }

        private static IEnumerable<string> LastEpisodeData2(string mappesti)
        {
            var filaksess = new FilAksess(mappesti);
            return filaksess.LesFil2("Episode", true);
        }

        private static List<string> LastProsedyreData(string mappesti)
        {
            var filaksess = new FilAksess(mappesti);
            return filaksess.LesFil2("Prosedyre", true).ToList();
        }

        /// <summary>
        /// Groups procedure rows by episode id. Rows with the same episode id and procedure number
        /// become one Prosedyre whose Koder gathers each row's code in input order. Example: rows
        /// "5;1;1;A;K" and "5;1;2;B;K" give episode 5 one procedure 1 with codes A and B, and a
        /// later "5;2;1;C;K" adds procedure 2. Column 3 is the code value and column 4 the code
        /// system.
        /// </summary>
        private static IDictionary<long, List<Prosedyre>> ByggProsedyredata(IReadOnlyList<string> prosedyreListe)
        {
            var prosedyreResultat = new Dictionary<long, List<Prosedyre>>();
            // Skip(1) drops the header row, so a list holding only a header yields an empty
            // dictionary.
            foreach (var postEpisode in prosedyreListe.Skip(1))
            {
                var kolonne = postEpisode.Split(';');
                int episodeId = Convert.ToInt32(kolonne[0]);
                int prosedyreNr = Convert.ToInt32(kolonne[1]);
                int kodeNr = Convert.ToInt32(kolonne[2]);
                string kodeVerk = kolonne[4];
                string kode = kolonne[3];

                if (prosedyreResultat.ContainsKey(episodeId))
                {
                    // Find scans the episode's list linearly, and the id test holds for every
                    // entry because each was created with this key's id; only the procedure number
                    // actually distinguishes them.
                    var prosedyre = prosedyreResultat[episodeId].Find(x => x.OpphavEpisode.Id == episodeId && x.ProsedyreNr == prosedyreNr);

                    if (prosedyre != null)
                    {
                        var kode1 = new Kode()
                        {
                            KodeNr = kodeNr,
                            Kodeverk = kodeVerk,
                            Verdi = kode
                        };
                        prosedyre.Koder.Add(kode1);
                    }
                    else
                    {
                        var nyProsedyre = new Prosedyre()
                        {
                            ProsedyreNr = prosedyreNr,
                            Koder = new List<Kode>()
                            {
                                new Kode()
                                {
                                    KodeNr = kodeNr,
                                    Kodeverk = kodeVerk,
                                    Verdi = kode
                                }
                            },
                            OpphavEpisode = new Episode()
                            {
                                Id = episodeId
                            }
                        };
                        prosedyreResultat[episodeId].Add(nyProsedyre);
                    }
                }
                else
                {
                    var nyProsedyre = new Prosedyre()
                    {
                        ProsedyreNr = prosedyreNr,
                        Koder = new List<Kode>()
                            {
                                new Kode()
                                {
                                    KodeNr = kodeNr,
                                    Kodeverk = kodeVerk,
                                    Verdi = kode
                                }
                            },
                        OpphavEpisode = new Episode()
                        {
                            Id = episodeId
                        }
                    };
                    prosedyreResultat.Add(episodeId, new List<Prosedyre>() { nyProsedyre });

                }
            }
            return prosedyreResultat;
        }

        private static List<string> LastTilstanderData(string mappesti)
        {
            var filaksess = new FilAksess(mappesti);
            return filaksess.LesFil2("Tilstand", true).ToList();
        }

        /// <summary>
        /// Uses the same grouping as ByggProsedyredata, but a condition is identified by episode
        /// id, condition number and axis together, and two null axes compare equal. Column 2 is the
        /// axis, 3 the code number, 4 the code value and 5 the code system. Every condition built
        /// here has ErHovedtilstand set to false.
        /// </summary>
        private static IDictionary<long, List<Tilstand>> ByggTilstanderData(IReadOnlyList<string> tilstanderListe)
        {
            var tilstandResultat = new Dictionary<long, List<Tilstand>>();
            // Starting at index 1 skips the header row; a list holding only a header yields an
            // empty dictionary.
            for (int i = 1; i < tilstanderListe.Count; i++)
            {
                var kolonne = tilstanderListe[i].Split(';');
                int? akseKode = string.IsNullOrEmpty(kolonne[2]) ? null : Convert.ToInt32(kolonne[2]);
                int episodeId = Convert.ToInt32(kolonne[0]);
                int tilstandNr = Convert.ToInt32(kolonne[1]);
                // An empty code number gives 0. A new condition then starts with an empty Koder
                // list, but a later row for an existing condition still adds a Kode with KodeNr 0.
                int kodeNr = string.IsNullOrEmpty(kolonne[3]) ? 0 : Convert.ToInt32(kolonne[3]);
                string kodeVerk = kolonne[5];
                string kode = kolonne[4];

                if (tilstandResultat.ContainsKey(episodeId))
                {
                    // The axis is part of the match, so rows "5;1;1;..." and "5;1;2;..." create
                    // two separate conditions numbered 1 for episode 5.
                    var tilstand = tilstandResultat[episodeId].Find(x => x.OpphavEpisode.Id == episodeId && x.TilstandNr == tilstandNr && x.Akse == akseKode);
                    if( tilstand != null)
                    {
                        var kode1 = new Kode()
                        {
                            KodeNr = kodeNr,
                            Kodeverk = kodeVerk,
                            Verdi = kode
                        };
                        tilstand.Koder.Add(kode1);
                    }
                    else
                    {
                        var nyTilstand = new Tilstand()
                        {
                            TilstandNr = tilstandNr,
                            Akse = akseKode,
                            Koder = string.IsNullOrEmpty(kolonne[3]) ? new List<Kode>() :
                            new List<Kode>()
                            {
                                new Kode()
                                {
                                    KodeNr = kodeNr,
                                    Kodeverk = kodeVerk,
                                    Verdi = kode
                                }
                            },
                            OpphavEpisode = new Episode()
                            {
                                Id = episodeId
                            },
                            ErHovedtilstand = false
                        };
                        tilstandResultat[episodeId].Add(nyTilstand);
                    }
                }
                else
                {
                    var nyTilstand = new Tilstand()
                    {
                        TilstandNr = tilstandNr,
                        Akse = akseKode,
                        Koder = string.IsNullOrEmpty(kolonne[3]) ? new List<Kode>() :
                            new List<Kode>()
                            {
                                new Kode()
                                {
                                    KodeNr = kodeNr,
                                    Kodeverk = kodeVerk,
                                    Verdi = kode
                                }
                            },
                        OpphavEpisode = new Episode()
                        {
                            Id = episodeId
                        },
                        ErHovedtilstand = false
                    };
                    tilstandResultat.Add(episodeId, new List<Tilstand>() { nyTilstand });
                }

            }
            return tilstandResultat;
        }
    }
}

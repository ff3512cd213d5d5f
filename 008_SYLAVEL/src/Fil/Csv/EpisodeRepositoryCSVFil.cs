/*
 * Loads episodes from three semicolon-separated CSV files under a folder: an episode file, a
 * procedure file and a condition file. LastEpisoder reads all three through FilAksess. It first
 * groups the procedure and condition rows into dictionaries keyed by the numeric episode id. It
 * then parses the episode rows in parallel and attaches the matching lists to each episode. The
 * first row of every file is treated as a header and skipped, and each step is timed and logged.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;

namespace SYLAVEL.Fil.Csv
{
    [ExcludeFromCodeCoverage]
    public class EpisodeRepositoryCSVFil
    {
        public static int EpisodeId;

        /// <summary>
        /// Static, so every instance shares whichever logger the most recent constructor call
        /// passed in.
        /// </summary>
        private static ILogger _logger;

        public EpisodeRepositoryCSVFil(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Returns one Episode per non-empty data row of the episode file, in no particular order,
        /// because the rows are gathered from a parallel loop into a ConcurrentBag. Any malformed
        /// row stops the whole load, with the exception wrapped in an AggregateException by
        /// Parallel.ForEach. Malformed here means too few fields, non-numeric text where an integer
        /// is read, or an unparsable date.
        /// </summary>
        public List<Episode> LastEpisoder(string mappesti)
        {
            _logger.Info("Leser episoder fra fil");
            var stopwatch = Stopwatch.StartNew();
            // LesFil2 returns the lines lazily, so the rows of the episode file are actually read
            // while the parallel loop below enumerates them. The time logged here does not include
            // reading those rows.
            var episodeListe = LastEpisodeData2(mappesti);  
            _logger.Info($"Tidsforbruk lesing av episoder: {stopwatch.Elapsed}");

            stopwatch.Restart();
            _logger.Info("Leser prosedyredata fra fil");
            var prosedyreListe = LastProsedyreData(mappesti);
            _logger.Info($"Tidsforbruk lesing av prosedyrer: {stopwatch.Elapsed}");

            stopwatch.Restart();
            _logger.Info("Leser tilstander fra fil");
            var tilstandListe = LastTilstanderData(mappesti);
            _logger.Info($"Tidsforbruk lesing av tilstander: {stopwatch.Elapsed}");

            stopwatch.Restart();
            _logger.Info("Bygger prosedyreliste");
            // Both dictionaries are fully built before the parallel loop starts, and the loop only
            // reads from them.
            var prosedyrer = ByggProsedyredata(prosedyreListe);
            _logger.Info($"Tidsforbruk bygging av prosedyreliste: {stopwatch.Elapsed}");

            stopwatch.Restart();
            _logger.Info("Bygger tilstandsliste");
            var tilstander = ByggTilstanderData(tilstandListe);
            _logger.Info($"Tidsforbruk bygging av tilstandsliste: {stopwatch.Elapsed}");

            stopwatch.Restart();
            stopwatch.Restart();
            _logger.Info("Bygger episodedata");
            // ConcurrentBag lets the parallel iterations add episodes without explicit locking; it
            // keeps no insertion order.
            var episoder = new ConcurrentBag<Episode>();
            // Skip(1) drops the header; LesFil2 has already removed empty lines, so the header is
            // the first non-empty line of the file.
            Parallel.ForEach(episodeListe.Skip(1), rad =>
            {
                // Columns by zero-based index: 0 Id, 1–2 Rapporteringsenhet, 3–5 Pasient, 6
                // EpisodeId, 7 AlderIDager, 8 Debitor, 9 FolkeregistrertKommune, 10–11
                // InnDatoTid/UtDatoTid, 12 Omsorgsnivå, 14–16 TilSted/Inntilstand/UtTilstand,
                // 17–18 Tidspunkt, 19 Avdelingsopphold, 20–24 Kontakt, 25–27 Enhet, 28–31
                // Helsepersoner, 32–36 Takster, 37 InnmåteHastegrad. A row must split into at
                // least 38 fields, or the indexing throws.
                var delVerdier = rad.Split(';');
                // This id is the key that links the row to the procedure and condition
                // dictionaries; non-numeric text throws FormatException.
                var episodeId = Convert.ToInt32(delVerdier[0]);
                // Optional columns that are empty become null instead of failing. Columns 4, 5, 8,
                // 10 and 12 are read without an emptiness check, so they must hold valid values;
                // Convert.ToInt32 and DateTime.Parse both throw on an empty string. When column 1
                // or column 20 is present, columns 2 or 21–22 respectively are read as well.
                var episode = new Episode
                {
                    Id = episodeId,
                    Rapporteringsenhet = string.IsNullOrEmpty(delVerdier[1])
                        ? null
                        : new Rapporteringsenhet
                        {
                            Rapporteringsenhetsnummer = delVerdier[1],
                            Foretaksnummer = !string.IsNullOrEmpty(delVerdier[2])
                                ? delVerdier[2]
                                : null
                        },
                    AlderIDager = string.IsNullOrEmpty(delVerdier[7]) ? (int?)null : Convert.ToInt32(delVerdier[7]),
                    Avdelingsopphold = string.IsNullOrEmpty(delVerdier[19])
                        ? null
                        : new Avdelingsopphold { Id = Convert.ToInt32(delVerdier[19]) },
                    Debitor = Convert.ToInt32(delVerdier[8]),
                    EpisodeId = delVerdier[6],
                    FolkeregistrertKommune = delVerdier[9],
                    InnDatoTid = DateTime.Parse(delVerdier[10]),
                    UtDatoTid = string.IsNullOrEmpty(delVerdier[11]) ? (DateTime?)null : DateTime.Parse(delVerdier[11]),
                    Omsorgsnivå = Convert.ToInt32(delVerdier[12]),
                    TilSted = string.IsNullOrEmpty(delVerdier[14]) ? (int?)null : Convert.ToInt32(delVerdier[14]),
                    Inntilstand = string.IsNullOrEmpty(delVerdier[15]) ? (int?)null : Convert.ToInt32(delVerdier[15]),
                    UtTilstand = string.IsNullOrEmpty(delVerdier[16]) ? (int?)null : Convert.ToInt32(delVerdier[16]),
                    InnmåteHastegrad =
                        string.IsNullOrEmpty(delVerdier[37]) ? (int?)null : Convert.ToInt32(delVerdier[37]),
                    Pasient = new Pasient
                    {
                        Fødselsår = Convert.ToInt32(delVerdier[4]),
                        KjønnKode = Convert.ToInt32(delVerdier[5]),
                        Nr = delVerdier[3]
                    },
                    Kontakt = string.IsNullOrEmpty(delVerdier[20])
                        ? null
                        : new Kontakt
                        {
                            Id = Convert.ToInt32(delVerdier[20]),
                            Type = Convert.ToInt32(delVerdier[21]),
                            Aktivitetssted = Convert.ToInt32(delVerdier[22]),
                            Aktivitetstype = string.IsNullOrEmpty(delVerdier[23])
                                ? (int?)null
                                : Convert.ToInt32(delVerdier[23]),
                            IndirekteAktivitet = string.IsNullOrEmpty(delVerdier[24])
                                ? (int?)null
                                : Convert.ToInt32(delVerdier[24])
                        },
                    Resultat = new EpisodeResultat(episodeId),
                    Enheter = string.IsNullOrEmpty(delVerdier[25])
                        ? null
                        : new List<Enhet>
                        {
                            new Enhet
                            {
                                // The unit is created only when column 25 has a value, and then
                                // column 27 must be numeric. The nested Episode is a stub that
                                // carries only the id, not the episode object being built; the
                                // same pattern is used for every OpphavEpisode below.
                                ISFRefusjon = Convert.ToInt32(delVerdier[27]),
                                OffisiellAvdelingskode = delVerdier[26],
                                Type = Convert.ToInt32(delVerdier[25]),
                                Episode = new Episode
                                {
                                    Id = episodeId
                                }
                            }
                        }
                };
                // Helsepersoner and Takster are created only when column 20 produced a Kontakt.
                // Otherwise columns 28–36 are never consulted and those lists are left unset.
                if (episode.Kontakt != null)
                {
                    episode.Kontakt.Helsepersoner = new List<Helseperson>();
                    // Each of the two health-person slots is added only if its person column (28
                    // or 30) has a value. Its role column (29 or 31) may be empty, which gives a
                    // null Rolle. Example: columns 28–31 holding "12;;34;2" yield two entries,
                    // with Rolle null and Rolle 2.
                    if (!string.IsNullOrEmpty(delVerdier[28]))
                    {
                        var helseperson = new Helseperson
                        {
                            OpphavEpisode = new Episode
                            {
                                Id = episodeId
                            },
                            Rolle = string.IsNullOrEmpty(delVerdier[29]) ? (int?)null : Convert.ToInt32(delVerdier[29]),
                            UtførendeHelsepersonell = Convert.ToInt32(delVerdier[28])
                        };
                        episode.Kontakt.Helsepersoner.Add(helseperson);
                    }

                    if (!string.IsNullOrEmpty(delVerdier[30]))
                    {
                        var helseperson = new Helseperson
                        {
                            OpphavEpisode = new Episode
                            {
                                Id = episodeId
                            },
                            Rolle = string.IsNullOrEmpty(delVerdier[31]) ? (int?)null : Convert.ToInt32(delVerdier[31]),
                            UtførendeHelsepersonell = Convert.ToInt32(delVerdier[30])
                        };
                        episode.Kontakt.Helsepersoner.Add(helseperson);
                    }

                    episode.Kontakt.Takster = new List<Takst>();
                    // The five tariff columns 32–36 are checked independently, and each non-empty
                    // one adds a Takst whose Takstnummer is the raw text. Empty slots in between
                    // are skipped, so "A;;B;;" yields two tariffs.
                    if (!string.IsNullOrEmpty(delVerdier[32]))
                    {
                        var takst = new Takst
                        {
                            OpphavEpisode = new Episode
                            {
                                Id = episodeId
                            },
                            Takstnummer = delVerdier[32],
                        };
                        episode.Kontakt.Takster.Add(takst);
                    }

                    if (!string.IsNullOrEmpty(delVerdier[33]))
                    {
                        var takst = new Takst
                        {
                            OpphavEpisode = new Episode
                            {
                                Id = episodeId
                            },
                            Takstnummer = delVerdier[33]
                        };
                        episode.Kontakt.Takster.Add(takst);
                    }

                    if (!string.IsNullOrEmpty(delVerdier[34]))
                    {
                        var takst = new Takst
                        {
                            OpphavEpisode = new Episode
                            {
                                Id = episodeId
                            },
                            Takstnummer = delVerdier[34]
                        };
                        episode.Kontakt.Takster.Add(takst);
                    }

                    if (!string.IsNullOrEmpty(delVerdier[35]))
                    {
                        var takst = new Takst
                        {
                            OpphavEpisode = new Episode
                            {
                                Id = episodeId
                            },
                            Takstnummer = delVerdier[35]
                        };
                        episode.Kontakt.Takster.Add(takst);
                    }

                    if (!string.IsNullOrEmpty(delVerdier[36]))
                    {
                        var takst = new Takst
                        {
                            OpphavEpisode = new Episode
                            {
                                Id = episodeId
                            },
                            Takstnummer = delVerdier[36]
                        };
                        episode.Kontakt.Takster.Add(takst);
                    }
                }

                episode.Tidspunkter = new List<Tidspunkt>();
                // Only column 17 is tested here; when it has a value, column 18 must be a valid
                // integer type code.
                if (!string.IsNullOrEmpty(delVerdier[17]))
                {
                    var tidspunkt = new Tidspunkt
                    {
                        Type = Convert.ToInt32(delVerdier[18]),
                        Verdi = DateTime.Parse(delVerdier[17])
                    };
                    episode.Tidspunkter.Add(tidspunkt);
                }

                // The episode receives the dictionary's own list instance rather than a copy.
                // Episodes with no condition rows get a fresh empty list.
                episode.Tilstander =  tilstander.ContainsKey(episodeId) ? tilstander[episodeId] : new List<Tilstand>();

                episode.Prosedyrer = prosedyrer.ContainsKey(episodeId)
                    ? prosedyrer[episodeId]
                    : new List<Prosedyre>();

                episoder.Add(episode);

                return;
            });
            stopwatch.Stop();
            _logger.Info($"Tidsforbruk bygging av episodedata: {stopwatch.Elapsed}");

            _logger.Info("-----------------------------------------------------------------------");
            // The first count is of episodes. The next two are dictionary sizes, meaning the
            // number of distinct episode ids having at least one procedure or condition, not the
            // number of procedures or conditions.
            _logger.Info($"Antall episoder: {episoder.Count}");
            _logger.Info($"Antall prosedyrer: {prosedyrer.Count}");
            _logger.Info($"Antall tilstander: {tilstander.Count}");
            _logger.Info("-----------------------------------------------------------------------");

            // The returned list follows the bag's enumeration order, not the order of rows in the
            // file.
            return episoder.ToList();
        }

        /// <summary>
        /// Returns the lazy lines of the first CSV whose name starts with "Episode"; FilAksess
        /// throws if no such file exists.
        /// </summary>
        private static IEnumerable<string> LastEpisodeData2(string mappesti)
        {
            var filAksess = new FilAksess(mappesti);

            var episodeListe = filAksess.LesFil2("Episode");

            return episodeListe;
        }

        /// <summary>
        /// ToList reads the whole procedure file here, so its read time falls inside the logged
        /// interval and the result can be passed on as an IReadOnlyList.
        /// </summary>
        private static List<string> LastProsedyreData(string mappesti)
        {
            var filAksess = new FilAksess(mappesti);

            var prosedyreListe = filAksess.LesFil2("Prosedyre").ToList();

            return prosedyreListe;
        }

        /// <summary>
        /// Groups procedure rows by episode id (column 0). Within an episode, rows with the same
        /// ProsedyreNr (column 1) merge into one Prosedyre, and each row adds a Kode built from
        /// column 2 (KodeNr), column 4 (Kodeverk) and column 3 (Verdi). Example: the rows
        /// "5;1;1;X;K", "5;1;2;Y;K" and "5;2;1;Z;K" give episode 5 two procedures: number 1 with
        /// two codes and number 2 with one.
        /// </summary>
        private static IDictionary<long, List<Prosedyre>> ByggProsedyredata(IReadOnlyList<string> prosedyreListe)
        {
            var ordbok = new Dictionary<long, List<Prosedyre>>();

            foreach (var rad in prosedyreListe.Skip(1))
            {
                var delVerdier = rad.Split(';');
                var episodeId = Convert.ToInt32(delVerdier[0]);
                var prosedyreNr = Convert.ToInt32(delVerdier[1]);
                var koderNr = Convert.ToInt32(delVerdier[2]);
                var kodeverkKode = delVerdier[4];
                var verdi = delVerdier[3];

                if (ordbok.ContainsKey(episodeId))
                {
                    // A linear search of this episode's list; every entry there already belongs to
                    // this episode, so the match in practice turns on ProsedyreNr.
                    var eksisterendeProsedyreIEpisode = ordbok[episodeId].Find(x =>
                        x.OpphavEpisode.Id == episodeId && x.ProsedyreNr == prosedyreNr);
                    if (eksisterendeProsedyreIEpisode != null)
                    {
                        var kode = new Kode
                        {
                            KodeNr = koderNr,
                            Kodeverk = kodeverkKode,
                            Verdi = verdi
                        };
                        eksisterendeProsedyreIEpisode.Koder.Add(kode);
                    }
                    else
                    {
                        var nyProsedyre = new Prosedyre
                        {
                            ProsedyreNr = prosedyreNr,
                            Koder = new List<Kode>
                            {
                                new Kode
                                {
                                    KodeNr = koderNr,
                                    Kodeverk = kodeverkKode,
                                    Verdi = verdi
                                }
                            },
                            OpphavEpisode = new Episode
                            {
                                Id = episodeId
                            }
                        };
                        ordbok[episodeId].Add(nyProsedyre);
                    }
                }
                else
                {
                    var nyProsedyre = new Prosedyre
                    {
                        ProsedyreNr = prosedyreNr,
                        Koder = new List<Kode>
                        {
                            new Kode
                            {
                                KodeNr = koderNr,
                                Kodeverk = kodeverkKode,
                                Verdi = verdi
                            }
                        },
                        OpphavEpisode = new Episode
                        {
                            Id = episodeId
                        }
                    };
                    // The first row seen for an episode creates that episode's list, holding one
                    // procedure.
                    ordbok.Add(episodeId, new List<Prosedyre> { nyProsedyre });
                }
            }

            return ordbok;
        }

        private static List<string> LastTilstanderData(string mappesti)
        {
            var filAksess = new FilAksess(mappesti);

            var tilstandListe = filAksess.LesFil2("Tilstand").ToList();

            return tilstandListe;
        }

        /// <summary>
        /// Works like ByggProsedyredata, except that a condition is identified by episode id,
        /// TilstandNr (column 1) and Akse (column 2) together. An empty Akse becomes null and
        /// matches only other null Akse values. Codes come from column 3 (KodeNr), column 5
        /// (Kodeverk) and column 4 (Verdi). Every condition built here has ErHovedtilstand set to
        /// false.
        /// </summary>
        private static IDictionary<long, List<Tilstand>> ByggTilstanderData(IReadOnlyList<string> tilstanderListe)
        {
            var ordbok = new Dictionary<long, List<Tilstand>>();

            // Starting at index 1 skips the header row.
            for (int i = 1; i < tilstanderListe.Count; i++)
            {
                var rad = tilstanderListe[i];
                var delVerdier = rad.Split(';');
                var akse = string.IsNullOrEmpty(delVerdier[2])
                    ? (int?)null
                    : Convert.ToInt32(delVerdier[2]);
                var episodeId = Convert.ToInt32(delVerdier[0]);
                var tilstandNr = Convert.ToInt32(delVerdier[1]);
                // An empty code-number column gives 0 here instead of throwing.
                var koderNr = string.IsNullOrEmpty(delVerdier[3]) ? 0 : Convert.ToInt32(delVerdier[3]);
                var kodeverkKode = delVerdier[5];
                var verdi = delVerdier[4];

                if (ordbok.ContainsKey(episodeId))
                {
                    // legge til tilstandskode i en eksisterende tilstand
                    var eksisterendetilstand = ordbok[episodeId].Find(x => x.OpphavEpisode.Id == episodeId
                                                                           && x.TilstandNr == tilstandNr
                                                                           && x.Akse == akse);
                    if (eksisterendetilstand != null)
                    {
                        var kode = new Kode
                        {
                            KodeNr = koderNr,
                            Kodeverk = kodeverkKode,
                            Verdi = verdi
                        };
                        eksisterendetilstand.Koder.Add(kode);
                    }
                    else
                    {
                        // When column 3 is empty, a new condition starts with an empty Koder list,
                        // so a row can declare a condition that carries no code.
                        var nyeTilstand = new Tilstand
                        {
                            TilstandNr = tilstandNr,
                            Akse = akse,
                            Koder = string.IsNullOrEmpty(delVerdier[3])
                                ? new List<Kode>()
                                : new List<Kode>
                                {
                                    new Kode
                                    {
                                        KodeNr = koderNr, Kodeverk = kodeverkKode, Verdi = verdi
                                    }
                                },
                            OpphavEpisode = new Episode { Id = episodeId },
                            ErHovedtilstand = false
                        };
                        ordbok[episodeId].Add(nyeTilstand);
                    }
                }
                else
                {
                    var nyeTilstand = new Tilstand
                    {
                        TilstandNr = tilstandNr,
                        Akse = akse,
                        Koder = string.IsNullOrEmpty(delVerdier[3])
                            ? new List<Kode>()
                            : new List<Kode>
                            {
                                new Kode
                                {
                                    KodeNr = koderNr, Kodeverk = kodeverkKode, Verdi = verdi
                                }
                            },
                        OpphavEpisode = new Episode { Id = episodeId },
                        ErHovedtilstand = false
                    };
                    ordbok.Add(episodeId, new List<Tilstand> { nyeTilstand });
                }
            }

            return ordbok;
        }
    }
}

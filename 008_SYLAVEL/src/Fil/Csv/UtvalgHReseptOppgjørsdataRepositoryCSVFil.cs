/*
 * Reads prescription settlement rows from a semicolon-separated file and turns each into an
 * HReseptOppgjørsdata with a nested Pasient and, when a prescribing unit is given, a
 * Rapporteringsenhet. It then keeps only rows for selected patients. Both load methods read
 * through LesHReseptOppgjørsdataFil and share the same positional column parsing. For selection
 * types "h" and "hp", the first method also writes the kept rows to a timestamped CSV in the same
 * folder, ordered by the numeric first column. The logger and episode list are static, so every
 * instance uses whatever the most recent constructor call stored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SYLAVEL.Logg;
using System.Text;
using SYLAVEL.Model;

namespace SYLAVEL.Fil.Csv
{
    public class UtvalgHReseptOppgjørsdataRepositoryCSVFil
    {
        /// <summary>
        /// Static, so constructing another instance replaces the logger and episode list for all
        /// existing instances too.
        /// </summary>
        private static ILogger _logger;
        private static IList<Episode> _episoder;

        public UtvalgHReseptOppgjørsdataRepositoryCSVFil(ILogger logger, IList<Episode> episoder)
        {
            _logger = logger;
            _episoder = episoder;
        }

        /// <summary>
        /// Returns the parsed rows whose patient number appears in the selection list. With type
        /// "e" the selection comes from the stored episodes instead.
        /// </summary>
        public List<HReseptOppgjørsdata> LastUtvalgHReseptOppgjørsdata(string mappesti, IEnumerable<string> utvalgListe, string utvalgType)
        {
            _logger.Info("Leser HReseptOppgjørsdata fra fil");
            var timer = System.Diagnostics.Stopwatch.StartNew();
            var hreseptOppgjørsdataLinjer = LesHReseptOppgjørsdataFil(mappesti);
            _logger.Info($"Tidsforbruk lesing av HReseptOppgjørsdata {timer.Elapsed}");

            timer.Restart();
            _logger.Info("Bygger HReseptOppgjørsdata");
            IEnumerable<string> utvalgListen = utvalgListe;
            // Episode patients replace the caller's list only for type "e" when episodes exist;
            // with no episodes, the caller's list is used unchanged.
            if (utvalgType == "e" && _episoder.Count() > 0)
            {
                utvalgListen = _episoder.Select(x => x.Pasient.Nr).Distinct().ToList();
            }
            // Skip(1) drops the header row. Columns are read by position: 0 id, 1 patient, 2 birth year,
            // 3 sex, 4 municipality, 5 dispensing date, 6 ATC, 7 refund code, 8 prescribing
            // unit. Every row is parsed before the filter runs, so any row with a non-numeric id,
            // sex or year, or an unparsable date, throws. This happens even when the row would not
            // be selected. The date is parsed with the current culture.
            var hreseptOppgjørsdataResultat = hreseptOppgjørsdataLinjer.Skip(1)
                .Select(hr => hr.Split(';'))
                .Select(verdier => new { verdier, enkeltregningId = Convert.ToInt32(verdier[0]) })
                .Select(n => new { n.verdier, n.enkeltregningId, kjønn = Convert.ToInt32(n.verdier[3]) })
                .Select(n => new { n.verdier, n.enkeltregningId, n.kjønn, fødselsÅr = Convert.ToInt32(n.verdier[2]) })
                .Select(n => new { n.verdier, n.enkeltregningId, n.kjønn, n.fødselsÅr, utleveringsdato = Convert.ToDateTime(n.verdier[5]) })
                .Select(n => new { x = n, rekvirentvirksomhet = string.IsNullOrEmpty(n.verdier[8]) ? (int?)null : Convert.ToInt32(n.verdier[8]) })
                .Select(n => new HReseptOppgjørsdata
                {
                    EnkeltregningId = n.x.enkeltregningId,
                    ATCKode = n.x.verdier[6],
                    Fødselsår = n.x.fødselsÅr,
                    Kjønn = n.x.kjønn,
                    Kommunenr = n.x.verdier[4],
                    Pasientløpenummer = n.x.verdier[1],
                    Refusjonskode = n.x.verdier[7],
                    Rekvirentvirksomhet = n.rekvirentvirksomhet,
                    Utleveringsdato = n.x.utleveringsdato,
                    Pasient = new Pasient
                    {
                        Fødselsår = n.x.fødselsÅr,
                        KjønnKode = n.x.kjønn,
                        Nr = n.x.verdier[1]
                    },
                    Rapporteringsenhet = n.rekvirentvirksomhet == null ? null : new Rapporteringsenhet
                    {
                        Rapporteringsenhetsnummer = n.rekvirentvirksomhet.ToString()
                    }
                })
                .Where(n => utvalgListen.Contains(n.Pasientløpenummer))
                .ToList();
            timer.Stop();
            _logger.Info($"Tidsforbruk bygging av HReseptoppgjørsdata: {timer.Elapsed}");

            // The selection file is written only for types "h" and "hp", and only when at least
            // one row matched, so an empty result never creates a file.
            if (utvalgType == "h" || utvalgType == "hp")
            {
                if (hreseptOppgjørsdataResultat.Count > 0)
                {
                    System.Diagnostics.Stopwatch hoUtvalgtimer = System.Diagnostics.Stopwatch.StartNew();
                    _logger.Info("Lager HReseptOppgjørsdata utvalg fil");
                    LagUtvalgHReseptFil(mappesti, hreseptOppgjørsdataResultat);
                    _logger.Info($"Tidsforbruk lage HReseptOppgjørsdata utvalg fil: {hoUtvalgtimer.Elapsed}");
                }
            }

            return hreseptOppgjørsdataResultat;
        }

        /// <summary>
        /// Builds the header plus one line per row. The last two header columns, Pasient_Id and
        /// Rapporteringsenhet_Id, are left empty by the trailing ";;" on each line.
        /// </summary>
        private void LagUtvalgHReseptFil(string mappesti, List<HReseptOppgjørsdata> hReseptOppgjørsdata)
        {
            var utvalgListe = new List<string>();
            utvalgListe.Add("EnkelttregningID;Pasientløpenummer;Fødselsår;Kjønn;Kommunenr;Utleveringsdato;ATCKode;Refusjonskode;Rekvirentvirksomhet;Pasient_Id;Rapporteringsenhet_Id");
            foreach (var hrdata in hReseptOppgjørsdata)
            {
                // A null Rekvirentvirksomhet prints as an empty string, so such a row ends in
                // ";;;". The date is printed with the current culture's default format.
                var utvalgLinje = hrdata.EnkeltregningId.ToString() + ";" + hrdata.Pasientløpenummer + ";" + hrdata.Fødselsår.ToString() + ";" + hrdata.Kjønn.ToString() + ";" + hrdata.Kommunenr + ";" + hrdata.Utleveringsdato.ToString() + ";" + hrdata.ATCKode + ";" + hrdata.Refusjonskode + ";" + hrdata.Rekvirentvirksomhet.ToString() + ";;";
                utvalgListe.Add(utvalgLinje);
            }

            SkrivTilUtvalgFil(utvalgListe, mappesti, "_@HReseptOppgjørsdata");
        }

        /// <summary>
        /// Keeps rows whose patient belongs to a stored episode and whose prescribing unit, as
        /// text, is in utvalgRekvListen. It writes no file. Parsing matches the first load method,
        /// so a malformed row throws here as well.
        /// </summary>
        public List<HReseptOppgjørsdata> LastERUtvalgHReseptOppgjørsdata(string mappesti, IEnumerable<string> utvalgRekvListen)
        {
            _logger.Info("Leser HReseptOppgjørsdata fra fil");
            var timer = System.Diagnostics.Stopwatch.StartNew();
            var hreseptOppgjørsdataListe = LesHReseptOppgjørsdataFil(mappesti);
            _logger.Info($"Tidsforbruk lesing av er HReseptOppgjørsdata {timer.Elapsed}");

            timer.Restart();
            _logger.Info("Bygger er HReseptOppgjørsdata");

            // If no episodes are stored this list is empty and the method returns an empty list.
            var utvalgPasListe = _episoder.Select(x => x.Pasient.Nr).Distinct().ToList();

            // A row without a prescribing unit becomes an empty string in the filter below. It is
            // kept only if utvalgRekvListen contains an empty string.
            var hreseptOppgjørsdataListen = hreseptOppgjørsdataListe.Skip(1)
                .Select(hr => hr.Split(';'))
                .Select(verdier => new { verdier, enkeltregningId = Convert.ToInt32(verdier[0]) })
                .Select(n => new { n.verdier, n.enkeltregningId, kjønn = Convert.ToInt32(n.verdier[3]) })
                .Select(n => new { n.verdier, n.enkeltregningId, n.kjønn, fødselsÅr = Convert.ToInt32(n.verdier[2]) })
                .Select(n => new { n.verdier, n.enkeltregningId, n.kjønn, n.fødselsÅr, utleveringsdato = Convert.ToDateTime(n.verdier[5]) })
                .Select(n => new { x = n, rekvirentvirksomhet = string.IsNullOrEmpty(n.verdier[8]) ? (int?)null : Convert.ToInt32(n.verdier[8]) })
                .Select(n => new HReseptOppgjørsdata
                {
                    EnkeltregningId = n.x.enkeltregningId,
                    ATCKode = n.x.verdier[6],
                    Fødselsår = n.x.fødselsÅr,
                    Kjønn = n.x.kjønn,
                    Kommunenr = n.x.verdier[4],
                    Pasientløpenummer = n.x.verdier[1],
                    Refusjonskode = n.x.verdier[7],
                    Rekvirentvirksomhet = n.rekvirentvirksomhet,
                    Utleveringsdato = n.x.utleveringsdato,
                    Pasient = new Pasient
                    {
                        Fødselsår = n.x.fødselsÅr,
                        KjønnKode = n.x.kjønn,
                        Nr = n.x.verdier[1]
                    },
                    Rapporteringsenhet = n.rekvirentvirksomhet == null ? null : new Rapporteringsenhet
                    {
                        Rapporteringsenhetsnummer = n.rekvirentvirksomhet.ToString()
                    }
                })
                .Where(n => utvalgPasListe.Contains(n.Pasientløpenummer) && utvalgRekvListen.Contains(n.Rekvirentvirksomhet.ToString()))
                .ToList();
            timer.Stop();
            _logger.Info($"Tidsforbruk bygging av HReseptoppgjørsdata: {timer.Elapsed}");
            return hreseptOppgjørsdataListen;
        }

        /// <summary>
        /// Callers treat the first element returned by LesFil2 as a header row and skip it.
        /// </summary>
        private static IEnumerable<string> LesHReseptOppgjørsdataFil(string mappesti)
        {
            var fr = new FilAksess(mappesti);
            return fr.LesFil2("HReseptOppgjørsdata", true);
        }

        /// <summary>
        /// Writes the lines with key 0 for the header and the parsed id for every other line. The
        /// file name is listeType followed by the local time as yyyyMMdd_HHmm. Because append is
        /// false, a second write in the same minute overwrites the first. Encoding.UTF8 makes the
        /// writer emit a byte-order mark.
        /// </summary>
        private void SkrivTilUtvalgFil(List<string> utvalgListe, string mappesti, string listeType)
        {
            var tupler = SorterListe(utvalgListe);
            _logger.LogMemory($"Minneforbruk før skriving av {listeType} resultat fil");
            using (var streamWriterOgsorteringsNummer = new StreamWriter(Path.Combine(mappesti, $"{listeType}{DateTime.Now:yyyyMMdd_HHmm}.csv"), false, Encoding.UTF8, 65536))
            {
                // OrderBy is a stable sort, so the header keeps its place ahead of data rows that
                // also have key 0. A row with a negative id would sort before the header.
                foreach (var tuple in tupler.OrderBy(tuple => tuple.Item1).ToList())
                {
                    streamWriterOgsorteringsNummer.WriteLine(tuple.Item2);
                }
            }
            utvalgListe = null;
            _logger.LogMemory($"Minneforbruk etter skriving av {listeType} resultat fil");
        }

        /// <summary>
        /// Pairs each line with an integer sort key. The first line, the header, always gets 0.
        /// Every other line uses its first field, so "105;..." becomes (105, line).
        /// </summary>
        private List<Tuple<int, string>> SorterListe(List<string> utvalgListe)
        {
            var tuples = new List<Tuple<int, string>>();
            tuples.Add(new Tuple<int, string>(0, utvalgListe.First()));
            foreach (var linje in utvalgListe.Skip(1))
            {
                // When the first field is not a valid integer, TryParse leaves sorteringsNr at 0.
                // The line still gets added with that key.
                Int32.TryParse(linje.Split(';').First(), out int sorteringsNr);
                tuples.Add(new Tuple<int, string>(sorteringsNr, linje));
            }
            return tuples;
        }
    }
}

/*
 * Reads the first CSV below a folder whose name starts with "HReseptOppgjørsdata" and turns each
 * data row into an HReseptOppgjørsdata carrying a Pasient. A Rapporteringsenhet is added as well
 * when a Rekvirentvirksomhet number is present. The header row is skipped, and the parsing is
 * timed and logged. The logger and the episode list are static fields that each construction
 * overwrites.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;


namespace SYLAVEL.Fil.Csv
{
    [ExcludeFromCodeCoverage]
    public class HReseptOppgjørsdataRepositoryCSVFil
    {
        private static ILogger _logger;

        private static IList<Episode> _episoder;

        public HReseptOppgjørsdataRepositoryCSVFil(IList<Episode> episoder, ILogger logger)
        {
            _logger = logger;
            _episoder = episoder;
        }

        public List<HReseptOppgjørsdata> LastHReseptOppgjørsdata(string mappesti)
        {
            _logger.Info($"Leser HReseptOppgjørsdata fra fil");
            var stopwatch = Stopwatch.StartNew();
            // The lines arrive lazily and are only read during the ToList below, so most of the
            // reading time is logged as building time.
            var hreseptOppgjorsdataListe = LesHReseptOppgjørsdataFil(mappesti);
            _logger.Info($"Tidsforbruk lesing av HReseptOppgjørsdata {stopwatch.Elapsed}");
            stopwatch.Restart();
            _logger.Info("Bygger HReseptOppgjørsdata");
            // Each Select wraps the previous anonymous object in a field named n, so the last
            // projection reaches the split array through five .n steps. Columns: 0
            // EnkeltregningId, 1 Pasientløpenummer and Pasient.Nr, 2 Fødselsår, 3 Kjønn, 4
            // Kommunenr, 5 Utleveringsdato, 6 ATCKode, 7 Refusjonskode, 8 Rekvirentvirksomhet.
            // Columns 0, 2, 3 and 5 must parse, or the call throws. An empty column 8 means no
            // Rapporteringsenhet, while a value of 974 gives Rapporteringsenhetsnummer "974".
            var hreseptOppgjørsdata = hreseptOppgjorsdataListe.Skip(1)
                .Select(hr => hr.Split(';'))
                .Select(verdier => new
                {
                    verdier,
                    enkeltregningId = Convert.ToInt32(verdier[0])
                })
                .Select(n => new
                {
                    n,
                    fødselsÅr = Convert.ToInt32(n.verdier[2])
                })
                .Select(n => new
                {
                    n,
                    kjønn = Convert.ToInt32(n.n.verdier[3])
                })
                .Select(n => new
                {
                    n,
                    utleveringsdato = Convert.ToDateTime(n.n.n.verdier[5])
                })
                .Select(n => new
                {
                    n,
                    rekvirentvirksomhet = string.IsNullOrEmpty(n.n.n.n.verdier[8]) ? (int?)null : Convert.ToInt32(n.n.n.n.verdier[8])
                })
                .Select(n => new HReseptOppgjørsdata
                {
                    EnkeltregningId = n.n.n.n.n.enkeltregningId,
                    ATCKode = n.n.n.n.n.verdier[6],
                    Fødselsår = n.n.n.n.fødselsÅr,
                    Kjønn = n.n.n.kjønn,
                    Kommunenr = n.n.n.n.n.verdier[4],
                    Pasientløpenummer = n.n.n.n.n.verdier[1],
                    Refusjonskode = n.n.n.n.n.verdier[7],
                    Rekvirentvirksomhet = n.rekvirentvirksomhet,
                    Utleveringsdato = n.n.utleveringsdato,
                    Pasient = new Pasient
                    {
                        Fødselsår = n.n.n.n.fødselsÅr,
                        KjønnKode = n.n.n.kjønn,
                        Nr = n.n.n.n.n.verdier[1]
                    },
                    Rapporteringsenhet = n.rekvirentvirksomhet == null ? null : new Rapporteringsenhet
                    {
                        Rapporteringsenhetsnummer = n.rekvirentvirksomhet.ToString()
                    }
                })
                .ToList();
            stopwatch.Stop();
            _logger.Info($"Tidsforbruk bygging av HReseptoppgjørsdata: {stopwatch.Elapsed}");

            return hreseptOppgjørsdata;
        }

        private static IEnumerable<string> LesHReseptOppgjørsdataFil(string mappesti)
        {
            var filAksess = new FilAksess(mappesti);

            var hreseptOppgjørsdataListe = filAksess.LesFil2("HReseptOppgjørsdata");

            return hreseptOppgjørsdataListe;
        }
    }
}

/*
 * Links an HReseptOppgjørsdata record to Pasient and Rapporteringsenhet objects when it has none,
 * building them from the record's own fields. Two static lists act as a process-wide cache, so
 * records with matching values, across calls, receive the same instance.
 */
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Model;

namespace SYLAVEL.Støtteklient
{
    public static class HReseptOppgjørsdataHelper
    {
        private static IList<Pasient> _kobledePasienter = new List<Pasient>();
        private static IList<Rapporteringsenhet> _kobledeRapporteringsenheter = new List<Rapporteringsenhet>();

        public static void KoblePasientOgRapportingsenhet(IList<Episode> episoder, HReseptOppgjørsdata hResept)
        {
            // Pasient
            if (hResept.Pasient == null)
            {
                // A cached patient is reused only when Nr, Fødselsår and KjønnKode all equal the
                // record's Pasientløpenummer, Fødselsår and Kjønn; otherwise a new one is built
                // from those three values.
                var pasient = _kobledePasienter.FirstOrDefault(x =>
                    x.Nr == hResept.Pasientløpenummer &&
                    x.Fødselsår == hResept.Fødselsår &&
                    x.KjønnKode == hResept.Kjønn);
                if (pasient == null)
                {
                    pasient = new Pasient
                    {
                        Fødselsår = hResept.Fødselsår,
                        KjønnKode = hResept.Kjønn,
                        Nr = hResept.Pasientløpenummer
                    };
                }
                _kobledePasienter.Add(pasient);
                hResept.Pasient = pasient;
            }
            // Rapporteringsenhet
            if (hResept.Rekvirentvirksomhet != null && hResept.Rapporteringsenhet == null)
            {
                // Rekvirentvirksomhet is turned into text with ToString and compared with
                // Rapporteringsenhetsnummer. A record without Rekvirentvirksomhet, or one that
                // already has a unit, is left as it is.
                string rekvirentVirksomhet = hResept.Rekvirentvirksomhet.ToString();
                var rapporteringsenhet =
                    _kobledeRapporteringsenheter.FirstOrDefault(x => x.Rapporteringsenhetsnummer == rekvirentVirksomhet);
                if (rapporteringsenhet == null)
                {
                    rapporteringsenhet = new Rapporteringsenhet
                    {
                        Rapporteringsenhetsnummer = rekvirentVirksomhet
                    };
                }
                _kobledeRapporteringsenheter.Add(rapporteringsenhet);
                hResept.Rapporteringsenhet = rapporteringsenhet;
            }

        }
    }
}

/*
 * Attaches a Pasient and a Rapporteringsenhet to H-resept settlement records that lack them,
 * reusing objects across calls. The two static lists act as a cache for the whole process
 * lifetime. Two records with the same patient key or the same unit number therefore end up
 * pointing at the same object. Nothing clears the lists, so entries collected in one load remain
 * visible to later loads.
 */
using SYLAVEL.Modell;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.DataAksess.Repository
{
    /// <summary>
    /// Static class: all state lives in the two lists below and is shared by every caller.
    /// </summary>
    public static class HReseptOppgjørsdataHelper
    {
        // Disse må være caset på inndata
        private static IList<Pasient> _kobledePasienter;
        /// <summary>
        /// Holds reporting units matched by number only.
        /// </summary>
        private static IList<Rapporteringsenhet> _kobledeRapporteringsenheter;

        /// <summary>
        /// Starts both caches empty once per process.
        /// </summary>
        static HReseptOppgjørsdataHelper()
        {
            _kobledePasienter = new List<Pasient>();
            _kobledeRapporteringsenheter = new List<Rapporteringsenhet>();             
        }
        public static void KoblePasientOgRapportingsenhet(IList<Episode> episoder, HReseptOppgjørsdata hResept)
        {
            // Pasient-info er ikke med i databasen, så må hente assosiert pasient fra den lagrede episodene
            if (hResept.Pasient is null)
            {
                // A match needs all three of number, birth year and sex. For example, two records
                // with number 7, year 1980 and the same sex code share one Pasient, while a
                // differing sex code creates a new one.
                var pasient = _kobledePasienter.FirstOrDefault(x => x.Nr == hResept.Pasientløpenummer && x.Fødselsår == hResept.Fødselsår && x.KjønnKode == hResept.Kjønn);
                if (pasient is null)
                {
                    pasient = new Pasient();
                    pasient.Fødselsår = hResept.Fødselsår;
                    pasient.KjønnKode = hResept.Kjønn;
                    pasient.Nr = hResept.Pasientløpenummer;
                }

                // The object is added to the cache whether it was found there or newly created.
                _kobledePasienter.Add(pasient);
                hResept.Pasient = pasient;
            }

            // Rapporteringsenhet er heller ikke med i databasen. Finn denne i eksisterende episoder.
            // Har kun med nummeret i databasen, ikke navnet
            if (hResept.Rekvirentvirksomhet != null && hResept.Rapporteringsenhet is null) 
            {
                // The unit number is compared as a string, so the cached Rapporteringsenhetsnummer
                // must use the same text form as ToString gives here.
                string rekvirentVirksomhet = hResept.Rekvirentvirksomhet.ToString();
                var rapporteringsenhet = _kobledeRapporteringsenheter.FirstOrDefault(x => x.Rapporteringsenhetsnummer == rekvirentVirksomhet);
                if (rapporteringsenhet is null)
                {
                    rapporteringsenhet = new Rapporteringsenhet();
                    rapporteringsenhet.Rapporteringsenhetsnummer = rekvirentVirksomhet;
                }

                _kobledeRapporteringsenheter.Add(rapporteringsenhet);
                hResept.Rapporteringsenhet = rapporteringsenhet;
            }
        }
    }
}

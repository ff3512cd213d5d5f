/*
 * Assigns each service pathway a TFG code by searching its stays' DRG codes, and then its special
 * services' STG codes, against five fixed code lists checked in a set order. The first list that
 * matches decides the TFG, which is looked up through the user configuration, and the loop moves
 * on to the next pathway. A pathway that matches nothing and still has no TFG code gets "XT99".
 * The order of the checks is the priority: stays come before special services, and within each the
 * order is A, F, J, M, H.
 */
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Logg;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    public class TjenesteforløpGruppering : RegelBase, IRegelTjenesteForløp
    {
        public Guid Id
        {
            get { return new Guid("047F2A61-A8AE-4C98-8717-E69146D55058"); }
        }
        public string Beskrivelse
        {
            get { return "Regel for gruppering av Tjenesteforløp"; }
        }
        public DateTime GyldigFraDato
        {
            get { return new DateTime(2019, 01, 01); }
        }
        public DateTime GyldigTilDato
        {
            get { return new DateTime(2019, 12, 31); }
        }
        public TjenesteforløpGruppering()
        {
        }
        public TjenesteforløpGruppering(int sekvensNummer)
            : base(sekvensNummer)
        {
        }
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, List<Særtjeneste> særtjenester, List<Tjenesteforløp> tjenesteforløpListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // Each list mixes the stay and special-service codes for one pathway group. The same
            // lists are compared against both DRG codes and STG codes.
            var BestemtBehandlingSomatiskAV1Forløp = new List<string>() { "801H", "AS01" };
            var FlereBehandlereFV1Forløp = new List<string>() { "806H", "FS01" };
            var PalliativBehandlingJV1Forløp = new List<string>() { "809H", "JS01" };
            var FlereSamtidigeBehandlingerSomatiskMV1Forløp = new List<string>() { "317", "317O", "MS01", "MS02" };
            var DialysebehandlingHV1Forløp = new List<string>() { "808H", "HS01" };

            foreach (var forløp in tjenesteforløpListe)
            {
                // Checks on stays come first. For example, a pathway with a stay of DRG "808H" and
                // a special service with STG "AS01" gets HT01, because the stay block matches
                // before the special-service block is reached.
                if (forløp.Opphold.Count > 0)
                {
                    // The null-conditional chain gives null for a missing result, DRG or code.
                    // Null never equals any entry in the list, so such stays just fail to match.
                    if (forløp.Opphold.Any(x => (BestemtBehandlingSomatiskAV1Forløp.Exists(d => (d.ToString() == x?.DRGBeregningResultat?.DRG?.DRGKode)))))
                    {
                        // After a match, continue skips the later checks and the XT99 fallback, so
                        // the first match in priority order wins.
                        forløp.TFG = konfigurasjon.Brukerkonfigurasjon.FinnTFG("AT01");
                        continue;
                    }
                    else if (forløp.Opphold.Any(x => (FlereBehandlereFV1Forløp.Exists(d => (d.ToString() == x?.DRGBeregningResultat?.DRG?.DRGKode)))))
                    {
                        forløp.TFG = konfigurasjon.Brukerkonfigurasjon.FinnTFG("FT01");
                        continue;
                    }
                    else if (forløp.Opphold.Any(x => (PalliativBehandlingJV1Forløp.Exists(d => (d.ToString() == x?.DRGBeregningResultat?.DRG?.DRGKode)))))
                    {
                        forløp.TFG = konfigurasjon.Brukerkonfigurasjon.FinnTFG("JT01");
                        continue;
                    }
                    else if (forløp.Opphold.Any(x => (FlereSamtidigeBehandlingerSomatiskMV1Forløp.Exists(d => (d.ToString() == x?.DRGBeregningResultat?.DRG?.DRGKode)))))
                    {
                        forløp.TFG = konfigurasjon.Brukerkonfigurasjon.FinnTFG("MT01");
                        continue;
                    }
                    else if (forløp.Opphold.Any(x => (DialysebehandlingHV1Forløp.Exists(d => (d.ToString() == x?.DRGBeregningResultat?.DRG?.DRGKode)))))
                    {
                        forløp.TFG = konfigurasjon.Brukerkonfigurasjon.FinnTFG("HT01");
                        continue;
                    }
                }
                // This block is reached only when no stay matched, or when the pathway has no
                // stays.
                if (forløp.Særtjenester.Count > 0)
                {
                    if (forløp.Særtjenester.Any(x => (BestemtBehandlingSomatiskAV1Forløp.Exists(d => (d.ToString() == x?.STG?.STGKode)))))
                    {
                        forløp.TFG = konfigurasjon.Brukerkonfigurasjon.FinnTFG("AT01");
                        continue;
                    }
                    else if (forløp.Særtjenester.Any(x => (FlereBehandlereFV1Forløp.Exists(d => (d.ToString() == x?.STG?.STGKode)))))
                    {
                        forløp.TFG = konfigurasjon.Brukerkonfigurasjon.FinnTFG("FT01");
                        continue;
                    }
                    else if (forløp.Særtjenester.Any(x => (PalliativBehandlingJV1Forløp.Exists(d => (d.ToString() == x?.STG?.STGKode)))))
                    {
                        forløp.TFG = konfigurasjon.Brukerkonfigurasjon.FinnTFG("JT01");
                        continue;
                    }
                    else if (forløp.Særtjenester.Any(x => (FlereSamtidigeBehandlingerSomatiskMV1Forløp.Exists(d => (d.ToString() == x?.STG?.STGKode)))))
                    {
                        forløp.TFG = konfigurasjon.Brukerkonfigurasjon.FinnTFG("MT01");
                        continue;
                    }
                    else if (forløp.Særtjenester.Any(x => (DialysebehandlingHV1Forløp.Exists(d => (d.ToString() == x?.STG?.STGKode)))))
                    {
                        forløp.TFG = konfigurasjon.Brukerkonfigurasjon.FinnTFG("HT01");
                        continue;
                    }
                }
                // Only a pathway whose TFG code is still null gets the fallback. A TFG already
                // holding a code is left as it is.
                if (forløp.TFG.TFGKode == null)
                {
                    forløp.TFG = konfigurasjon.Brukerkonfigurasjon.FinnTFG("XT99");
                }
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Wraps one loaded DrgResolver; the static DrgKomponenter map holds at most one instance per
    /// key "DRG", "STG" and "TFG".
    /// </summary>
    public class DRGKomponent
    {
        public DRGKomponent()
        {
            
        }

        /// <summary>
        /// Oppretter en DRGKomponent
        /// </summary>
        /// <param name="definisjonsDataFilnavn">DRG sin Definisjons data fil</param>
        public DRGKomponent(string definisjonsDataFilnavn)
        {
            // Null or empty paths are rejected here, before any read is tried.
            if (string.IsNullOrEmpty(definisjonsDataFilnavn))
            {
                throw new Exception("DefinisjonsDataFilsti mangler.");
            }

            DRG.DrgResolver drgResolver = new DRG.DrgResolver();
            try
            {
                drgResolver.LoadDefinitionDataFromJsonFile(definisjonsDataFilnavn);
                // DrgResolver is only assigned after a successful load, so a constructed instance
                // never holds a half-loaded resolver.
                this.DrgResolver = drgResolver;
            }
            catch (Exception e)
            {
                // The inner exception is not kept; only its message survives in the new exception
                // text.
                throw new Exception($"Kunne ikke lese definisjonsdatafilen for DRG gruppering: {Environment.NewLine} Feilmelding: {e.Message}");
            }
        }

        public DRG.DrgResolver DrgResolver { get; set; }               
            
        /// <summary>
        /// Stays null until GenererDrgKomponentListe runs; the Sjekk methods dereference it without
        /// a null check.
        /// </summary>
        public static Dictionary<string, DRGKomponent> DrgKomponenter { get; set; }

        /// <summary>
        /// Lag en liste av alle DRG-komponenter som benyttes for å gruppere Episoder
        /// </summary>
        /// <param name="drgDefinisjonsdataFilsti"></param>
        /// <param name="særtjenesteDrgDefininsjonsdataFilsti"></param>
        /// <param name="tjenesteforløpDrgDefinisjonsdataFilsti"></param>
        public static void GenererDrgKomponentListe(string drgDefinisjonsdataFilsti, string særtjenesteDrgDefininsjonsdataFilsti, string tjenesteforløpDrgDefinisjonsdataFilsti)
        {
            // Each call replaces the whole map, so components from an earlier call are dropped
            // even when their path is now empty.
            DrgKomponenter = new Dictionary<string, DRGKomponent>();
            // An empty path skips that key entirely, which later shows up as a null component
            // rather than an error.
            if (!String.IsNullOrEmpty(drgDefinisjonsdataFilsti))
            {
                DrgKomponenter.Add("DRG", new DRGKomponent(drgDefinisjonsdataFilsti));
            }

            if (!String.IsNullOrEmpty(særtjenesteDrgDefininsjonsdataFilsti))
            {
                DrgKomponenter.Add("STG", new DRGKomponent(særtjenesteDrgDefininsjonsdataFilsti));
            }

            if (!String.IsNullOrEmpty(tjenesteforløpDrgDefinisjonsdataFilsti))
            {
                DrgKomponenter.Add("TFG", new DRGKomponent(tjenesteforløpDrgDefinisjonsdataFilsti));
            }
        }

        /// <summary>
        /// Finn DRG koder i komponenten som ikke finnes i Konfigurasjonen, og returner liste over manglende.
        /// </summary>
        /// <param name="drgListe">Liste med DRGkoder fra konfigurasjonen</param>
        /// <returns>En liste av DRG koder som finnes i komponenten, og ikke i konfigurasjonen, evt. NULL hvis listen er tom eller komponenten mangler</returns>
        public static List<string> SjekkDRGKonsistens(List<SYLAVEL.Model.Konfigurasjon.DRG> drgListe)
        {
            // Null is returned both for an empty configuration list and for a missing component,
            // so callers cannot tell these cases from "nothing missing", which is an empty list.
            if (drgListe == null || drgListe.Count == 0)
            {
                return null;
            }
            // Hvis noe blir null forstår vi ikke helt hvorfor. Begynner med FirstOrDefault.
            var komponent = DrgKomponenter.FirstOrDefault(d => d.Key == "DRG").Value;
            if (komponent == null)
            {
                return null;
            }
            // Quadratic in list sizes: every definition name is checked against the whole
            // configuration list. Example: names A, B, C with configured A gives [B, C].
            return komponent
                .DrgResolver
                .DefinitionsStore
                .DrgNames
                .Where(drg => drgListe.All(d => d.DRGKode != drg.Key))
                .Select(drg => drg.Key)
                .ToList();
        }

        /// <summary>
        /// Finn STG koder i komponenten som ikke finnes i Konfigurasjonen, og returner liste over manglende.
        /// </summary>
        /// <param name="stgListe">Liste med STGkoder fra konfigurasjonen</param>
        /// <returns>En liste av STG koder som finnes i komponenten, og ikke i konfigurasjonen, evt. NULL hvis listen er tom eller komponenten mangler</returns>
        public static List<string> SjekkSTGKonsistens(List<STG> stgListe)
        {
            // Same contract as SjekkDRGKonsistens, but compares against STGKode and the "STG"
            // component.
            if (stgListe == null || stgListe.Count == 0)
            {
                return null;
            }
            // Hvis noe blir null forstår vi ikke helt hvorfor. Begynner med FirstOrDefault.
            var komponent = DrgKomponenter.FirstOrDefault(d => d.Key == "STG").Value;
            if (komponent == null)
            {
                return null;
            }
            return komponent
                .DrgResolver
                .DefinitionsStore
                .DrgNames
                .Where(stg => stgListe.All(s => s.STGKode != stg.Key))
                .Select(stg => stg.Key)
                .ToList();
        }

        /// <summary>
        /// Finn TFG koder i komponenten som ikke finnes i Konfigurasjonen, og returner liste over manglende.
        /// </summary>
        /// <param name="tfgListe">Liste med TFGkoder fra konfigurasjonen</param>
        /// <returns>En liste av TFG koder som finnes i komponenten, og ikke i konfigurasjonen, evt. NULL hvis listen er tom eller komponenten mangler</returns>
        public static List<string> SjekkTFGKonsistens(List<TFG> tfgListe)
        {
            // Same contract as SjekkDRGKonsistens, but compares against TFGKode and the "TFG"
            // component.
            if (tfgListe == null || tfgListe.Count == 0)
            {
                return null;
            }
            // Hvis noe blir null forstår vi ikke helt hvorfor. Begynner med FirstOrDefault.
            var komponent = DrgKomponenter.FirstOrDefault(d => d.Key == "TFG").Value;
            if (komponent == null)
            {
                return null;
            }
            return komponent
                .DrgResolver
                .DefinitionsStore
                .DrgNames
                .Where(tfg => tfgListe.All(s => s.TFGKode != tfg.Key))
                .Select(tfg => tfg.Key)
                .ToList();
        }

    }
}

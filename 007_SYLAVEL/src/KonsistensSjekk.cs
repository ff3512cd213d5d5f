/*
 * Validates the code lists in a Brukerkonfigurasjon. SjekkDefinisjonsdata asks DRGKomponent which
 * codes in the loaded definition data are missing from the DRG, STG and TFG lists.
 * SjekkDRGListeogSTGListeforDuplikater finds codes that appear more than once in the DRG and STG
 * lists. Both methods return normally when nothing is found.
 */
using System.Collections.Generic;
using System.Linq;

using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Regler;

using System;

namespace SYLAVEL
{
    /// <summary>
    /// Consistency checks on the user configuration; each check gathers every problem it finds into
    /// one message and throws a single SYLAVELException, so the caller sees all bad codes at once.
    /// </summary>
    public static class KonsistensSjekk
    {
        /// <summary>
        /// A null or empty problem list from DRGKomponent counts as "no problem". Each non-empty
        /// list adds its own paragraph, so one exception can report all three groups at once.
        /// </summary>
        public static void SjekkDefinisjonsdata(Brukerkonfigurasjon brukerkonfigurasjon)
        {
            bool feil = false;
            string beskrivelse = string.Empty;

            List<string> problemerMedDRGDefinisjonsdata = DRGKomponent.SjekkDRGKonsistens(brukerkonfigurasjon.DRGListe);
            List<string> problemerMedSTGDefinisjonsdata = DRGKomponent.SjekkSTGKonsistens(brukerkonfigurasjon.STGListe);
            // The TFG result is added to the message like the DRG and STG results.
            List<string> problemerMedTFGDefinisjonsdata = DRGKomponent.SjekkTFGKonsistens(brukerkonfigurasjon.TFGListe);

            if (problemerMedDRGDefinisjonsdata != null && problemerMedDRGDefinisjonsdata.Count > 0)
            {
                feil = true;
                // The message names the group and lists its codes separated by commas, for example
                // "D1, D7". It ends with a newline so the next group's paragraph starts on its own
                // line.
                beskrivelse += $"Definisjonsdata for DRG inneholder DRGKoder som ikke finnes i DRGListen.{Environment.NewLine}Det gjelder følgende koder:{Environment.NewLine}{string.Join(", ", problemerMedDRGDefinisjonsdata)}{Environment.NewLine}";
            }

            if (problemerMedSTGDefinisjonsdata != null && problemerMedSTGDefinisjonsdata.Count > 0)
            {
                feil = true;
                beskrivelse += $"Definisjonsdata for STG inneholder STGKoder som ikke finnes i STGListen.{Environment.NewLine}Det gjelder følgende koder:{Environment.NewLine}{string.Join(", ", problemerMedSTGDefinisjonsdata)}{Environment.NewLine}";
            }

            if (problemerMedTFGDefinisjonsdata != null && problemerMedTFGDefinisjonsdata.Count > 0)
            {
                feil = true;
                beskrivelse += $"Definisjonsdata for TFG inneholder TFGKoder som ikke finnes i TFGListen.{Environment.NewLine}Det gjelder følgende koder:{Environment.NewLine}{string.Join(", ", problemerMedTFGDefinisjonsdata)}{Environment.NewLine}";
            }

            if (feil)
            {
                throw new SYLAVELException(beskrivelse);
            }
        }

        /// <summary>
        /// Each list's duplicate keys are reported once, however often they repeat. A null or empty
        /// list is treated as having no duplicates.
        /// </summary>
        public static void SjekkDRGListeogSTGListeforDuplikater(Brukerkonfigurasjon brukerkonfigurasjon)
        {
            bool feil = false;
            string beskrivelse = string.Empty;

            List<string> problemerMedDRGListe = SjekkDRGListeForDuplikater(brukerkonfigurasjon.DRGListe);
            List<string> problemerMedSTGListe = SjekkSTGListeForDuplikater(brukerkonfigurasjon.STGListe);

            if (problemerMedDRGListe != null && problemerMedDRGListe.Any())
            {
                feil = true;
                beskrivelse += $"DRG listen inneholder duplikate DRGKoder.{Environment.NewLine} Det gjelder følgende koder:{Environment.NewLine}{string.Join(", ", problemerMedDRGListe)}{Environment.NewLine}";
            }

            if (problemerMedSTGListe != null && problemerMedSTGListe.Any())
            {
                feil = true;
                beskrivelse += $"STG listen inneholder duplikate STGKoder.{Environment.NewLine} Det gjelder følgende koder:{Environment.NewLine}{string.Join(", ", problemerMedSTGListe)}{Environment.NewLine}";
            }

            if (feil)
            {
                throw new SYLAVELException(beskrivelse);
            }
        }

        /// <summary>
        /// Returns null for a missing or empty list, which the caller treats the same as "no
        /// duplicates". Otherwise it groups by DRGKode and keeps keys that occur more than once.
        /// For example, the codes A, B, A, A give ["A"].
        /// </summary>
        private static List<string> SjekkDRGListeForDuplikater(List<global::SYLAVEL.Model.Konfigurasjon.DRG> drgListe)
        {
            if (drgListe == null || drgListe.Count == 0)
            {
                return null;
            }

            return drgListe.GroupBy(x => x.DRGKode)
                      .Where(group => group.Count() > 1)
                      .Select(group => group.Key).ToList(); 
        }

        /// <summary>
        /// Works the same way as the DRG check, but groups by STGKode.
        /// </summary>
        private static List<string> SjekkSTGListeForDuplikater(List<STG> stgListe)
        {
            if (stgListe == null || stgListe.Count == 0)
            {
                return null;
            }

            return stgListe.GroupBy(x => x.STGKode)
                     .Where(group => group.Count() > 1)
                     .Select(group => group.Key).ToList();
        }

    }
}

/*
 * Locates and reads CSV configuration files under a configured folder, and also provides a static
 * helper for a per-user data folder. LesKonfigurasjonsFil searches the folder and every subfolder
 * for the first CSV whose name starts with a given prefix. It returns that file's non-empty lines,
 * or it throws or returns a placeholder array when no file matches.
 */
using System;
using System.IO;
using System.Linq;

namespace SYLAVEL.Model.Konfigurasjon
{
    public  class FilAksess
    {
        public string KonfigurasjonsMappesti { get; set; }
        public FilAksess(string konfigurasjonsMappesti = "")
        {
            KonfigurasjonsMappesti = konfigurasjonsMappesti;
        }

        /// <summary>
        /// Returns the per-user application data folder with an "SYLAVEL" subfolder and a trailing
        /// backslash, creating it on first use.
        /// </summary>
        public static string HentTempMappe()
        {
            var filsti = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SYLAVEL") + Path.DirectorySeparatorChar;
            if (!Directory.Exists(filsti))
            {
                Directory.CreateDirectory(filsti);
            }

            return filsti;
        }

        /// <summary>
        /// The name must start with the prefix and end with ".csv", and only the first path from
        /// Directory.GetFiles is read. Lines are decoded as Latin1, and zero-length lines are
        /// dropped, while lines holding only spaces are kept.
        /// </summary>
        public string[] LesKonfigurasjonsFil(string filnavnBegynnerMed, bool filMåFinnes = true)
        {
            var filstier = Directory.GetFiles(KonfigurasjonsMappesti, "*.*", SearchOption.AllDirectories)
                .Select(filsti => new { filsti, filnavn = Path.GetFileName(filsti) })
                .Where(a => a.filnavn != null && a.filnavn.StartsWith(filnavnBegynnerMed) && a.filnavn.EndsWith(".csv"))
                .Select(a => a.filsti).ToList();

            if (filstier.FirstOrDefault() != null)
            {
                return File.ReadAllLines(filstier.FirstOrDefault() ?? "", System.Text.Encoding.Latin1).Where(p => p.Length != 0).ToArray();
            }

            // When no file is found and one is required, this throws. Otherwise the result is a
            // one-element array holding null, which callers that skip a header row see as empty.
            if (filMåFinnes)
            {
                throw new Exception("Finner ikke konfigurasjonfil (csv) som begynner med " + filnavnBegynnerMed);
            }

            return new string[1];
        }


    }
}

/*
 * Finds and reads configuration CSV files under a folder set per instance, and builds the shared
 * SYLAVEL temp folder path used by the DRG result files.
 */
using SYLAVEL.Modell.Konfigurasjon;
using System.Text;

namespace SYLAVEL.Fil
{
    public class FilAksess
    {
        public string KonfigurasjonsMappesti 
        { 
            get; 
            set; 
        }

        public FilAksess(string konfigurasjonsMappesti = "")
        {
            KonfigurasjonsMappesti = konfigurasjonsMappesti;
        }

        /// <summary>
        /// Builds the SYLAVEL folder under the configured AppDataPath, or under ApplicationData when
        /// that is blank. The returned path ends with a backslash so a file name can be appended
        /// directly.
        /// </summary>
        public static string HentTempMappe(bool lagreDrgGrupperingStreng = true)
        {
            var mappeSti = (string.IsNullOrWhiteSpace(GlobalAppSettings.Settings.AppDataPath) ? Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) : GlobalAppSettings.Settings.AppDataPath) + "\\SYLAVEL\\";

            // When the flag is false, the folder is not created, so code that reads from the
            // returned path must allow the folder to be absent.
            if (!lagreDrgGrupperingStreng)
            {
                return mappeSti;
            }

            // Mappen finnes kanskje allerede
            if (!Directory.Exists(mappeSti))
            {
                Directory.CreateDirectory(mappeSti);
            }
            
            return mappeSti;
        }

        /// <summary>
        /// Searches the folder and all subfolders for a file name that begins with the prefix and
        /// ends in ".csv". It returns the lines of the first match that GetFiles yields, read as
        /// Latin-1 with empty lines removed. When nothing matches, it throws if filMåFinnes is true
        /// and otherwise returns a one-element array whose only entry is null.
        /// </summary>
        public string[] LesKonfigurasjonsFil(string filnavnBegynnerMed, bool filMåFinnes = true)
        {
            foreach (var csvFil in Directory.GetFiles(KonfigurasjonsMappesti, "*.*", SearchOption.AllDirectories)
                .Select(filsti => new {filsti, filnavn = Path.GetFileName(filsti)})
                .Where(n => n.filnavn != null && n.filnavn.StartsWith(filnavnBegynnerMed) && n.filnavn.EndsWith(@".csv"))
                .Select(n => n.filsti))
            {
                // Because the return sits inside the loop, only one file is read even when several
                // share the prefix.
                return File.ReadAllLines(csvFil, Encoding.Latin1)
                           .Where(p => p.Length != 0).ToArray();
            }
            
            if (filMåFinnes)
            {
                throw new Exception("Finner ikke konfigurasjonfil (csv) som begynner med " + filnavnBegynnerMed);
            }
            
            return new string[1];

        }
    }
}

/*
 * Holds a pair of diagnosis codes, set only through the constructors; the pair counts as complete
 * only when both codes are non-empty.
 */
namespace SYLAVEL.Model
{
    public class DiagnosePar
    {
        public string Kode1 { get; private set; }
        public string Kode2 { get; private set; }

        public DiagnosePar(string kode1, string kode2)
        {
            Kode1 = kode1;
            Kode2 = kode2;
        }

        public DiagnosePar()
        {
            Kode1 = "";
            Kode2 = "";
        }

        /// <summary>
        /// For example, ("A", null) or ("", "B") gives false.
        /// </summary>
        public bool ErPar => !string.IsNullOrEmpty(Kode1) && !string.IsNullOrEmpty(Kode2);
    }
}

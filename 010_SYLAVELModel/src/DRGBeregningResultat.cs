/*
 * Carries the outcome of one DRG calculation: the assigned DRG, its cost weight, grouping rule and
 * grouping string, return code, major diagnosis category, CC level and property counts, plus STG
 * and TFG references.
 */
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Model
{
    public class DRGBeregningResultat
    {
        public long Id { get; set; }
        public DRG DRG { get; set; }
        public string Grupperingsregel { get; set; }
        public string Grupperingsstreng { get; set; }
        public decimal Kostnadsvekt { get; set; }
        public string Returkode { get; set; }
        public string Hoveddiagnosekategori { get; set; }
        public int CCNivå { get; set; }
        public string AndreGrupperingsegenskaper { get; set; }
        public int AntallDiagnoseegenskaper { get; set; }
        public int AntallKomplikasjonsegenskaper { get; set; }
        public STG STG { get; set; }
        public TFG TFG { get; set; }
    }
}

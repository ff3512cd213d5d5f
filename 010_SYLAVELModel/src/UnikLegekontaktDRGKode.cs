/*
 * Holds one DRG code string with an Id, nothing more.
 */
namespace SYLAVEL.Model
{
    public class UnikLegekontaktDRGKode
    {
        public long Id { get; set; }
        public string DRGKode { get; set; }
    }
}

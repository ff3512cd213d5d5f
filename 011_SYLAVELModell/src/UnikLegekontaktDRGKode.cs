/*
 * Holds a DRG code together with an identifier, with no other behaviour.
 */
namespace SYLAVEL.Modell;

public class UnikLegekontaktDRGKode
{
    public long Id { get; set; }
    public string? DRGKode { get; set; }
}

/*
 * Links a DRG code to a health personnel category number, parsed from a semicolon-separated row.
 */
namespace SYLAVEL.Modell.Konfigurasjon;

public class HelsepersonellOgDRGKombinasjoner
{
    public long Id { get; set; }
    public string? DRGKode { get; set; }
    public int Helsepersonellkategori { get; set; }

    public HelsepersonellOgDRGKombinasjoner()
    {
    }

    public HelsepersonellOgDRGKombinasjoner(string rad)
    {
        var vilkår = rad.Split(';');
        DRGKode = vilkår[0];
        // The category must be an integer text, otherwise Convert throws FormatException.
        Helsepersonellkategori = Convert.ToInt32(vilkår[1]);
    }
}

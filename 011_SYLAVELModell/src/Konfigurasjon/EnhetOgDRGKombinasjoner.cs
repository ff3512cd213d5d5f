/*
 * Pairs an organisation number with a DRG service type, parsed from a semicolon-separated row.
 */
namespace SYLAVEL.Modell.Konfigurasjon;

public class EnhetOgDRGKombinasjoner
{
    public long Id { get; set; }
    public string DRGTjenestetype { get; set; }
    public string Organisasjonsnummer { get; set; }

    public EnhetOgDRGKombinasjoner()
    {
    }

    public EnhetOgDRGKombinasjoner(string rad)
    {
        var vilkår = rad.Split(';');
        Organisasjonsnummer = vilkår[0];
        // Column 1 is skipped, so the row needs at least three columns.
        DRGTjenestetype = vilkår[2];
    }
}

/*
 * Holds one episode selection condition number and two flags, parsed from a semicolon-separated
 * row.
 */
namespace SYLAVEL.Modell.Konfigurasjon;

public class EpisodeseleksjonVilkår
{
    public long Id { get; set; }
    public int VilkårNr { get; set; }  //Feltnr 1   VILKAR_NR
    public bool ErGyldigForOppholdskonstruksjon { get; set; }  //Feltnr 3   GYLDIG_FOR_OPPHOLDSKONSTRUKSJON
    public bool ErDominantForOppholdsbeskrivelse { get; set; }  //Feltnr 4   DOMINANT_FOR_OPPHOLDSBESKRIVELSE

    public EpisodeseleksjonVilkår()
    {
    }

    public EpisodeseleksjonVilkår(string vilkår)
    {
        var nyttVilkår = vilkår.Split(';');
        VilkårNr = Convert.ToInt32(nyttVilkår[0]);
        // Column 1 is skipped, matching the gap in the Feltnr numbering. Each flag is an integer
        // where 0 is false and any other value is true.
        ErGyldigForOppholdskonstruksjon = Convert.ToBoolean(Convert.ToInt32(nyttVilkår[2]));
        ErDominantForOppholdsbeskrivelse = Convert.ToBoolean(Convert.ToInt32(nyttVilkår[3]));
    }
}

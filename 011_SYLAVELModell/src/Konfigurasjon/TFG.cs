/*
 * Holds one TFG group with its period, HDG code, cost weight and base points, parsed from a
 * semicolon-separated row of at least six columns.
 */
namespace SYLAVEL.Modell.Konfigurasjon;

public class TFG
{
    public long Id { get; set; }
    public string TFGKode { get; set; }
    public string TFGNavn { get; set; }
    public string Periode { get; set; } // Måned som TFG er gyldig for, format ‘YYYYMM’.
    public int HDGKode { get; set; }
    public decimal Kostnadsvekt { get; set; }
    public decimal TFGBasispoeng { get; set; }

    public TFG()
    {
    }

    public TFG(string rad)
    {
        var TFGDataListe = rad.Split(';');
        TFGKode = TFGDataListe[0];
        TFGNavn = TFGDataListe[1];
        Periode = TFGDataListe[2];
        HDGKode = Convert.ToInt32(TFGDataListe[3]);
        // Both decimals parse with the current culture, and any columns after the sixth are
        // ignored.
        Kostnadsvekt = Convert.ToDecimal(TFGDataListe[4]);
        TFGBasispoeng = Convert.ToDecimal(TFGDataListe[5]);
    }
}

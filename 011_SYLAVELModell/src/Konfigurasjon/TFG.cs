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

    /// <summary>
    /// Requires six fields; cost weight and basis points are parsed with the current culture.
    /// </summary>
    public TFG(string rad)
    {
        var høvel = rad.Split(';');
        TFGKode = høvel[0];
        TFGNavn = høvel[1];
        Periode = høvel[2];
        HDGKode = Convert.ToInt32(høvel[3]);
        Kostnadsvekt = Convert.ToDecimal(høvel[4]);
        TFGBasispoeng = Convert.ToDecimal(høvel[5]);
    }
}

namespace SYLAVEL.Modell.Konfigurasjon;

public class STG
{
    public long Id { get; set; }
    public string STGKode { get; set; }
    public string? STGNavn { get; set; }
    public string Periode { get; set; } // Måned som STG er gyldig for, format ‘YYYYMM’.
    public int HDGKode { get; set; }
    public decimal STGBasispoeng { get; set; }
    public int STGGruppeKode { get; set; }
    public string? STGGruppeNavn { get; set; }

    public STG()
    {
    }

    /// <summary>
    /// Requires seven fields; HDGKode and group code must be integers and basis points a decimal in
    /// the current culture.
    /// </summary>
    public STG(string rad)
    {
        var høvel = rad.Split(';');
        STGKode = høvel[0];
        STGNavn = høvel[1];
        Periode = høvel[2];
        HDGKode = Convert.ToInt32(høvel[3]);
        STGBasispoeng = Convert.ToDecimal(høvel[4]);
        STGGruppeKode = Convert.ToInt32(høvel[5]);
        STGGruppeNavn = høvel[6];
    }
}

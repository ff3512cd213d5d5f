/*
 * Holds one STG group with its period, HDG code, base points and group code and name, parsed from
 * a seven-column semicolon-separated row.
 */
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

    public STG(string rad)
    {
        var STGDataListe = rad.Split(';');
        STGKode = STGDataListe[0];
        STGNavn = STGDataListe[1];
        Periode = STGDataListe[2];
        HDGKode = Convert.ToInt32(STGDataListe[3]);
        // Convert.ToDecimal uses the current culture, so the separator in the base points must
        // match the machine's settings. Any numeric column that fails to parse throws
        // FormatException.
        STGBasispoeng = Convert.ToDecimal(STGDataListe[4]);
        STGGruppeKode = Convert.ToInt32(STGDataListe[5]);
        STGGruppeNavn = STGDataListe[6];
    }
}

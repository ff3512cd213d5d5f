/*
 * Describes one DRG group with its cost weight, upper trim point and base points, built either
 * empty or from one semicolon-separated row of definition data.
 */
namespace SYLAVEL.Modell.Konfigurasjon;

public class DRG
{
    public long Id { get; set; }
    public string DRGKode { get; set; }  //Feltnr 1    SPARK_KEY, DRG_KODE
    public string DRGNavn { get; set; }  //Feltnr 2    NAVN
    public decimal Kostnadsvekt { get; set; }  //Feltnr 3    KOSTNADSVEKT
    public int TrimpunktØvre { get; set; }  //Feltnr 4    TRIMOVRE
    public string ProsedyreinnholdsType { get; set; }  //Feltnr 5    PROSEDYREINNHOLDSTYPE
    public decimal DRGBasispoeng { get; set; }  //Feltnr 6    DRG_BASISPOENG
    public int HDGKode { get; set; }  //Feltnr 7    HDG_KODE
    public bool ErGyldigForSekundærRehabilitering { get; set; }  //Feltnr 8 GYLDIG_FOR_SEKUNDAER_REHABILITERING 
    public string DRGTjenestetype { get; set; } //Feltnr 9 DRG_TJENESTETYPE
    public bool ErGyldigForPoengtilleggAmbulantBehandling { get; set; }  //Feltnr 10 GYLDIG_FOR_POENGTILLEGG_AMBULANT

    public DRG()
    {
    }

    /// <summary>
    /// Columns map by position to the Feltnr comments minus one. A row with fewer than nine columns
    /// throws IndexOutOfRangeException, and a non-numeric number column throws FormatException.
    /// Decimals parse with the current culture, so their separator must match the machine's
    /// settings.
    /// </summary>
    public DRG(string rad)
    {
        var DRGDataListe = rad.Split(';');
        DRGKode = DRGDataListe[0];
        DRGNavn = DRGDataListe[1];
        Kostnadsvekt = Convert.ToDecimal(DRGDataListe[2]);
        TrimpunktØvre = Convert.ToInt32(DRGDataListe[3]);
        ProsedyreinnholdsType = DRGDataListe[4];
        DRGBasispoeng = Convert.ToDecimal(DRGDataListe[5]);
        HDGKode = Convert.ToInt32(DRGDataListe[6]);
        // The flag column holds an integer: 0 becomes false and any nonzero value, e.g. 1 or 2,
        // becomes true.
        ErGyldigForSekundærRehabilitering = Convert.ToBoolean(Convert.ToInt32(DRGDataListe[7]));
        DRGTjenestetype = DRGDataListe[8];
        // The tenth column is optional, so a nine-column row leaves this flag false.
        if (DRGDataListe.Length >= 10)
        {
            ErGyldigForPoengtilleggAmbulantBehandling = Convert.ToBoolean(Convert.ToInt32(DRGDataListe[9]));
        }
    }
}

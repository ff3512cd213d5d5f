/*
 * Represents a municipality with its number, name and validity period, built from separate values
 * or from a semicolon-separated row.
 */
namespace SYLAVEL.Modell.Konfigurasjon;

public class Kommune
{
    public long Id { get; set; }
    public string Nummer { get; set; }
    public string Navn { get; set; }
    public DateTime GyldigFraDato { get; set; }
    public DateTime GyldigTilDato { get; set; }

    public Kommune()
    {
    }

    public Kommune(string nummer, string navn, DateTime gyldigFraDato, DateTime gyldigTilDato)
    {
        Nummer = nummer;
        Navn = navn;
        GyldigFraDato = gyldigFraDato;
        GyldigTilDato = gyldigTilDato;
    }

    public Kommune(string rad)
    {
        var kommuneData = rad.Split(';');
        Nummer = kommuneData[0];
        Navn = kommuneData[1];
        // Both dates must match dd.MM.yyyy exactly, with two-digit day and month and a four-digit
        // year. A single-digit day or month, or an empty field, throws FormatException.
        GyldigFraDato = DateTime.ParseExact(kommuneData[2], "dd.MM.yyyy", null);
        GyldigTilDato = DateTime.ParseExact(kommuneData[3], "dd.MM.yyyy", null);
    }
}

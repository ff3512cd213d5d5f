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
        var høvel = rad.Split(';');
        Nummer = høvel[0];
        Navn = høvel[1];
        // Dates must match dd.MM.yyyy exactly, for example 01.01.2020; any other form throws
        // FormatException.
        GyldigFraDato = DateTime.ParseExact(høvel[2], "dd.MM.yyyy", null);
        GyldigTilDato = DateTime.ParseExact(høvel[3], "dd.MM.yyyy", null);
    }
}

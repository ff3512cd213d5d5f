/*
 * Loads municipalities from the SYLAVEL_Kommuneliste file, skipping the header and passing columns
 * 0 and 1 through unchanged. Columns 2 and 3 are parsed as validity dates in dd.MM.yyyy form, so
 * "01.01.2020" becomes 1 January 2020, and any other layout throws FormatException.
 */
using System.Linq;
using SYLAVEL.Fil;

namespace SYLAVEL.Modell.Konfigurasjon
{
    public class KommuneRepository
    {
        public List<Kommune> HentKommuneListe(string konfigurasjonsMappesti)
        {
            var filAksess = new FilAksess(konfigurasjonsMappesti);

            return filAksess.LesKonfigurasjonsFil("SYLAVEL_Kommuneliste", true)
                            .Skip(1)
                            .Select(rad => rad.Split(';'))
                            .Select(verdi => new { verdi, gyldigFraDato = DateTime.ParseExact(verdi[2], "dd.MM.yyyy", null) })
                            .Select(n => new { n, gyldigTilDato = DateTime.ParseExact(n.verdi[3], "dd.MM.yyyy", null) })
                            .Select(n => new Kommune(n.n.verdi[0], n.n.verdi[1], n.n.gyldigFraDato, n.gyldigTilDato)).ToList();
        }
    }
}

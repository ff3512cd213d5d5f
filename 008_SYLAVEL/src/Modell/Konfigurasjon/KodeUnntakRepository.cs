/*
 * Reads the file starting with SYLAVEL_UnntaksKodeType, skips its header, and builds a KodeUnntak
 * from the first two semicolon-separated columns of each row. If no such file exists,
 * LesKonfigurasjonsFil throws.
 */
using System.Linq;
using SYLAVEL.Fil;

namespace SYLAVEL.Modell.Konfigurasjon
{
    public class KodeUnntakRepository
    {
        public List<KodeUnntak> HentUnntaksKodeTypeListe(string konfigurasjonsMappesti)
        {
            var filAksess = new FilAksess(konfigurasjonsMappesti);

            return filAksess.LesKonfigurasjonsFil("SYLAVEL_UnntaksKodeType")
                                 .Skip(1)
                                 .Select(rad => rad.Split(';'))
                                 .Select(verdi => new KodeUnntak(verdi[0], verdi[1])).ToList();
        }
    }
}

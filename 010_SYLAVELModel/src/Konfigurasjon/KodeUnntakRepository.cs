/*
 * Loads code exceptions from the first CSV whose name starts with "SYLAVEL_UnntaksKodeType". The
 * first line is skipped as a header, and a missing file throws.
 */
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Model.Konfigurasjon
{
    internal  class KodeUnntakRepository
    {
        public List<KodeUnntak> HentUnntaksKodeTypeListe(string konfigurasjonsMappesti)
        {
            var filAksess = new FilAksess(konfigurasjonsMappesti);

            // Each remaining row must have at least two fields.
            return filAksess.LesKonfigurasjonsFil("SYLAVEL_UnntaksKodeType")
                .Skip(1)
                .Select(rad => rad.Split(';'))
                .Select(verdi => new KodeUnntak(verdi[0], verdi[1]))
                .ToList();
        }

    }
}

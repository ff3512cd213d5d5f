/*
 * Declares an IRegel extension whose single Utfør method takes Episode, Særtjeneste and Opphold
 * lists, configuration and a logger.
 */
using System.Collections.Generic;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public interface IRegelSærtjeneste : IRegel
    {
        void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenester, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger);
    }
}

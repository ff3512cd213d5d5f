/*
 * Declares an IRegel extension whose single Utfør method takes Særtjeneste and HReseptOppgjørsdata
 * lists, plus configuration and a logger.
 */
using System.Collections.Generic;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public interface IRegelSærtjenesteHReseptOppgjørsdata : IRegel
    {
        void Utfør(List<Særtjeneste> særtjenester, List<HReseptOppgjørsdata> hReseptOppgjørsdataListe, Konfigurasjon konfigurasjon, ILogger logger);
    }
}

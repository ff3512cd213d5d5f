/*
 * Declares an IRegel extension for rules run with episodes, stays, Særtjeneste and Tjenesteforløp
 * lists.
 */
using System.Collections.Generic;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public interface IRegelTjenesteForløp : IRegel
    {
        /// <summary>
        /// Returns nothing, so any outcome reaches callers through side effects, not a return
        /// value.
        /// </summary>
        void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, List<Særtjeneste> særtjenester, List<Tjenesteforløp> tjenesteforløpListe, Konfigurasjon konfigurasjon, ILogger logger);
    }
}

/*
 * Declares an IRegel extension whose Utfør adds a TjenesteforløpPasientKobling list.
 */
using System.Collections.Generic;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public interface IRegelTjenesteForløpKonstruksjon : IRegel
    {
        /// <summary>
        /// The parameters match IRegelTjenesteForløp.Utfør, with totalListe inserted just before
        /// the configuration.
        /// </summary>
        void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, List<Særtjeneste> særtjenester, List<Tjenesteforløp> tjenesteforløpListe, List<TjenesteforløpPasientKobling> totalListe, Konfigurasjon konfigurasjon, ILogger logger);
    }
}

/*
 * Shared fields of Tilstand and Prosedyre: Id, codes and the episode they came from.
 */
using System.Collections.Generic;

namespace SYLAVEL.Model
{
    public class TilstandProsedyreBase
    {
        public long Id { get; set; }
        public List<Kode> Koder { get; set; }
        public Episode OpphavEpisode { get; set; }
    }
}

using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Model;

namespace SYLAVEL.Regler
{
    public partial class OppholdErHovedtilstand
    {
        /// <summary>
        /// The episodes whose conditions OppholdTilstander copied into the stay's condition list,
        /// each once, in the order of that list.
        /// </summary>
        private static List<Episode> FinnEpisoderSomHarBidrattTilTilstandsListen(Opphold opphold)
        {
            return opphold.Tilstander.Select(tilstand => tilstand.OpphavEpisode).Where(episode => episode != null).Distinct().ToList();
        }
    }
}

/*
 * Hands out a new NprMeldingVersjonStandard whose Episoder stays null until LastEpisoderFraXml is
 * called on it.
 */
using System.Xml.Linq;
using SYLAVEL.Logg;

namespace SYLAVEL.ForNPRMelding
{
    public class NprMeldingVersjonStandardFactory : IEpisodeFactory
    {
        public IEpisode LastEpisoder(Logger logger, XDocument dokument)
        {
            return new NprMeldingVersjonStandard();
        }
    }
}

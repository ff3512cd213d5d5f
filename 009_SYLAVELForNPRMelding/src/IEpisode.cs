/*
 * Declares something that holds a list of episodes and can load them from an XML document, logging
 * through a Logger.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;

namespace SYLAVEL.ForNPRMelding
{
    public interface IEpisode
    {
        List<Episode> Episoder
        {
            get;
            set;
        }

        void LastEpisoderFraXml(Logger logger, XDocument dokument);
    }
}

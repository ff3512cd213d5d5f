/*
 * Declares a factory that builds an IEpisode from an XML document and a Logger.
 */
using System.Xml.Linq;
using SYLAVEL.Logg;

namespace SYLAVEL.ForNPRMelding
{
    public interface IEpisodeFactory
    {
        IEpisode LastEpisoder(Logger logger, XDocument dokument);
    }
}

/*
 * Returns a new NprMeldingVersjon52 for version 52 messages, without reading the document.
 */
using System.Xml.Linq;
using SYLAVEL.Logg;

namespace SYLAVEL.ForNPRMelding
{
	public class NpMeldingVersjon52Factory : IEpisodeFactory
	{
		public IEpisode LastEpisoder(Logger logger, XDocument dokument)
		{
			return new NprMeldingVersjon52();
		}
	}
}

/*
 * Loads episodes from an NPR message XML file. It parses the document, reads the major version
 * from the Melding element's versjon attribute and rejects versions below 49, then picks a
 * version-specific factory. The object the factory returns fills its own Episoder list from the
 * same document, and that list is returned.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;

namespace SYLAVEL.ForNPRMelding
{
	public class EpisodeRepositoryNPRMelding
	{
		public static int EpisodeId;
		public static Stopwatch Stoppeklokke;

		private XDocument LesFil(string filnavn)
		{
			try
			{
				return XDocument.Load(filnavn);
			}
			catch (Exception e)
			{
				throw new Exception("Lasting av fila feilet", e);
			}
		}

		public List<Episode> LastEpisoder(string filnavn)
		{
			Logger logger = new Logger();
			Stopwatch stopwatch = Stopwatch.StartNew();

			logger.Info("Leser fil " + filnavn);
			var dokument = LesFil(filnavn);
			
			var filversjon = Filversjon(dokument);
			logger.Info("Filversjon: " + filversjon);
			// Example: a versjon of "52.1.0" gives 52 and passes, while "48.9.9" gives 48 and is
			// rejected before any episode is built.
			if (filversjon < 49)
			{
				throw new Exception("Programmet støtter kun filer med versjon 49.x.x eller høyere. Denne filen har versjon: " + filversjon);
			}

			stopwatch.Stop();
			logger.Info("Fil lest. Tidsforbruk: " + stopwatch.Elapsed);

			IEpisodeFactory episodeFactory = LasteEpisodeFactory(filversjon);
			var episoder = episodeFactory.LastEpisoder(logger, dokument);
			
			episoder.LastEpisoderFraXml(logger, dokument);

			return episoder.Episoder;
		}

		private static IEpisodeFactory LasteEpisodeFactory(int filversjon)
		{
			// Only versions 51 and 52 have their own factories. Every other accepted version, such
			// as 49, 50 or 53, uses the standard factory.
			switch (filversjon)
			{
				case 51:
					return new NpMeldingVersjon51Factory();
				case 52:
					return new NpMeldingVersjon52Factory();
				default:
					return new NprMeldingVersjonStandardFactory();
			}
		}

		private int Filversjon(XDocument dokument)
		{
			var meldingXml = dokument.Descendants().FirstOrDefault(e => e.Name.LocalName == "Melding");

			return Convert.ToInt32(meldingXml.Attributes("versjon").First().Value.Split('.').First());
		}
	}
}

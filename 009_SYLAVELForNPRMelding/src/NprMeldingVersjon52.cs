/*
 * Fills Episoder from a version 52 NPR message. It walks the institutions, then their Objektholder
 * elements, then each holder's Episode children, and builds one Episode per Episode element using
 * the base-class helpers. Episode ids are a running count from 1 across the whole document.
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
	public class NprMeldingVersjon52 : EpisodeRepositoryNPRMeldingBase, IEpisode
	{
		public List<Episode> Episoder { get; set; }

		public void LastEpisoderFraXml(Logger logger, XDocument dokument)
		{
			// Each call starts a new list and restarts the numbering at 1. A document without a
			// root leaves the list empty.
			Episoder = new List<Episode>();
			int episodeId = 1;

			// Alt under her er ikke versjon 52 spesifikk
			if (dokument.Root != null)
			{
				var institusjonXmler = dokument.Root.Descendants().Where(e => e.Name.LocalName == "Institusjon").ToList();

				var stopwatch = Stopwatch.StartNew();

				foreach (var institusjonXml in institusjonXmler)
				{
					var enheterXml = institusjonXml.Descendants().Where(e => e.Name.LocalName == "Enhet").ToList();
					var objektholderXmler = institusjonXml.Descendants().Where(e => e.Name.LocalName == "Objektholder").ToList();
					var pasientXmler = objektholderXmler.Descendants().Where(e => e.Name.LocalName == "Pasient").ToList();

					var rapporteringsenhet = new Rapporteringsenhet(institusjonXml);

					logger.Info("Antall pasienter i fila: " + pasientXmler.Count);

					logger.Info("Oppretter episoder");
					foreach (var objektholderXml in objektholderXmler)
					{
						// The Pasient is taken from the holder's direct children and is shared by
						// all of that holder's episodes.
						var pasientXml = objektholderXml.Elements().FirstOrDefault(e => e.Name.LocalName == "Pasient");
						var pasient = new Pasient(pasientXml);
						var episodeXmler = objektholderXml.Elements().Where(e => e.Name.LocalName == "Episode").ToList();
						foreach (var episodeXml in episodeXmler)
						{
							try
							{
								// Enheter are matched only against this institution's Enhet
								// elements, and Resultat gets the same id as the episode.
								var episode = new Episode(episodeXml)
								{
									Id = episodeId,
									Pasient = pasient,
									Rapporteringsenhet = rapporteringsenhet,
									Avdelingsopphold = OpprettAvdelingsopphold(episodeXml),
									Kontakt = OpprettKontakt(episodeXml),
									Tilstander = OpprettTilstander(episodeXml),
									Prosedyrer = OpprettProsedyrer(episodeXml),
									Enheter = OpprettEnheter(enheterXml, episodeXml),
									Tidspunkter = OpprettTidspunkter(episodeXml),
									Resultat = new EpisodeResultat(episodeId),
								};

								Episoder.Add(episode);
								// The counter advances only after a successful add. Example: three
								// episodes spread over two institutions get the ids 1, 2 and 3.
								episodeId++;
							}
							catch
							{
								logger.Error("Kunne ikke opprette episode: EpisodeId: " + episodeXml.Attribute("episodeID").Value, null);
								// After the failing episodeID is logged, the exception is
								// rethrown, so one bad episode stops the whole load.
								throw;
							}
						}
					}
				}

				stopwatch.Stop();
				logger.Info("Episoder opprettet. Tidsforbruk: " + stopwatch.Elapsed);
			}
		}
	}
}

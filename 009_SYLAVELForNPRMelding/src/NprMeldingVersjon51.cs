/*
 * Builds the in-memory episode list from a message document in which patients sit inside
 * Objektholder elements under each Institusjon. Each institution gets one shared
 * Rapporteringsenhet. Each holder gets one Pasient model, shared by every Episode element directly
 * under that holder. The base-class Opprett* helpers then fill in each episode's parts.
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
    public class NprMeldingVersjon51 : EpisodeRepositoryNPRMeldingBase, IEpisode
    {
        public List<Episode> Episoder { get; set; }

        public void LastEpisoderFraXml(Logger logger, XDocument dokument)
        {
            // The list is replaced on every call, so a second load does not append. A null root
            // therefore leaves an empty list rather than null.
            Episoder = new List<Episode>();
            // Ids start at 1 and keep counting across all institutions; for example, two episodes
            // in the first institution and one in the next get 1, 2 and 3.
            var episodeId = 1;

            if (dokument.Root == null) return;

            var institusjoner = dokument.Root.Descendants().Where(e => e.Name.LocalName == "Institusjon").ToList();

            var stopwatchGlobal = Stopwatch.StartNew();

            foreach (var institusjon in institusjoner)

            {

                var enheter =
                    institusjon.Descendants().Where(e => e.Name.LocalName == "Enhet").ToList();
                var objektholdere =
                    institusjon.Descendants().Where(e => e.Name.LocalName == "Objektholder").ToList();
                // Counts Pasient elements at any depth below all holders; this list is only used
                // for the log line.
                var pasienterUnderObjektholder =
                    objektholdere.Descendants().Where(e => e.Name.LocalName == "Pasient").ToList();

                var rapporteringsenhet = new Rapporteringsenhet(institusjon);
                logger.Info("Antall pasienter i fila: " + pasienterUnderObjektholder.Count);
                logger.Info("Oppretter episoder");

                foreach (var objektholder in objektholdere)
                {

                    // Takes the first direct Pasient child of the holder. If the holder has none,
                    // null is passed to the Pasient constructor.
                    var objektholderElement = objektholder.Elements()
                        .FirstOrDefault(e => e.Name.LocalName == "Pasient");
                    var pasientModell = new Pasient(objektholderElement);

                    var episoder = objektholder.Elements().Where(e => e.Name.LocalName == "Episode").ToList();

                    foreach (var episodeXElement in episoder)
                    {
                        try
                        {
                            var episode = new Episode(episodeXElement)
                            {
                                Id = episodeId,
                                Pasient = pasientModell,
                                Rapporteringsenhet = rapporteringsenhet,
                                Avdelingsopphold = OpprettAvdelingsopphold(episodeXElement),
                                Kontakt = OpprettKontakt(episodeXElement),
                                Tilstander = OpprettTilstander(episodeXElement),
                                Prosedyrer = OpprettProsedyrer(episodeXElement),
                                Enheter = OpprettEnheter(enheter, episodeXElement),
                                Tidspunkter = OpprettTidspunkter(episodeXElement),
                                Resultat = new EpisodeResultat(episodeId)
                            };
                            Episoder.Add(episode);
                            episodeId++;
                        }
                        catch (Exception)
                        {
                            // Logs the failing element's episodeID attribute and rethrows. The
                            // whole load stops, and Episoder keeps only the episodes built before
                            // the failure.
                            logger.Error(
                                "Kunne ikke opprette episode: EpisodeId: " +
                                episodeXElement.Attribute("episodeID").Value, null);

                            throw;
                        }
                    }
                }
            }

            stopwatchGlobal.Stop();
            logger.Info("Episoder opprettet. Tidsforbruk: " + stopwatchGlobal.Elapsed);
        }
    }
}

/*
 * Builds the in-memory episode list from a message document in which Pasient elements sit directly
 * under each Institusjon. Each institution gets its Enhet list and one shared Rapporteringsenhet.
 * Each patient gets one Pasient model, shared by all of that patient's Episode children, and the
 * base-class Opprett* helpers fill in each episode. Ids are numbered from 1 across all
 * institutions and increase only after an episode is added.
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
    public class NprMeldingVersjonStandard : EpisodeRepositoryNPRMeldingBase, IEpisode
    {
        public List<Episode> Episoder { get; set; }

        public void LastEpisoderFraXml(Logger logger, XDocument dokument)
        {
            // The list is replaced on every call, so loading twice does not append to the earlier
            // list.
            Episoder = new List<Episode>();
            var episodeId = 1;

            var institusjoner = dokument.Root.Descendants().Where(e => e.Name.LocalName == "Institusjon").ToList();

            var stopwatchGlobal = Stopwatch.StartNew();

            foreach (var institusjon in institusjoner)
            {
                // Elements looks only one level down, so Enhet and Pasient must be direct children
                // of Institusjon; deeper ones are not found.
                var enheter = institusjon.Elements().Where(e => e.Name.LocalName == "Enhet").ToList();
                var pasienter = institusjon.Elements().Where(e => e.Name.LocalName == "Pasient").ToList();
                var rapporteringsenhet = new Rapporteringsenhet(institusjon);
                logger.Info("Antall pasienter i fila: " + pasienter.Count);
                logger.Info("Oppretter episoder");
                foreach (var pasient in pasienter)
                {                  
                    // The same Pasient instance is referenced by every episode of this patient.
                    var pasientModell = new Pasient(pasient);
                    var episoder = pasient.Elements().Where(e => e.Name.LocalName == "Episode").ToList();

                    foreach (var xe in episoder)
                    {
                        try
                        {
                            var episode = new Episode(xe)
                            {
                                Id = episodeId,
                                Pasient = pasientModell,
                                Rapporteringsenhet = rapporteringsenhet,
                                Avdelingsopphold = OpprettAvdelingsopphold(xe),
                                Kontakt = OpprettKontakt(xe),
                                Tilstander = OpprettTilstander(xe),
                                Prosedyrer = OpprettProsedyrer(xe),
                                Enheter = OpprettEnheter(enheter, xe),
                                Tidspunkter = OpprettTidspunkter(xe),
                                Resultat = new EpisodeResultat(episodeId)
                                
                            };
                            Episoder.Add(episode);
                            episodeId++;
                        }
                        catch (Exception)
                        {
                            // Logs the failing element's episodeID attribute and rethrows, which
                            // stops the load. Episoder then holds only the episodes added before
                            // the failure.
                            logger.Error("Kunne ikke opprette episode: EpisodeId: " + xe.Attribute("episodeID").Value, null);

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

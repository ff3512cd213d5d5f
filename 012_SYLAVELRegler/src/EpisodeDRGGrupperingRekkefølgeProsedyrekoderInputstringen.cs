/*
 * For each episode, turns its procedures into a list of code values with DRGBeregningLagKodeLister
 * and stores that list on the episode as a comma-separated string of width 100. The helper is
 * created from the configuration and disposed after all episodes. Only the episode's string field
 * is assigned by this rule.
 */
using System;
using System.Collections.Generic;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public class EpisodeDRGGrupperingRekkefølgeProsedyrekoderInputstringen : RegelBase, IRegelOpphold
    {
        public Guid Id
        {
            get { return new Guid("4643958B-4E15-4F13-B82A-DDCCA21E9493"); }
        }

        public string Beskrivelse
        {
            get
            {
                return
                    "Regel for rekkefølge av prosedyrekoder i inputstrengen for DRG-gruppering av Episoder";
            }
        }

        public DateTime GyldigFraDato
        {
            get { return new DateTime(2014, 1, 1); }
        }

        public DateTime GyldigTilDato
        {
            get { return new DateTime(2016, 12, 31); }
        }

        public EpisodeDRGGrupperingRekkefølgeProsedyrekoderInputstringen()
        {
        }

        /// <summary>
        /// Konstruktør for opprettelse av et regelobjekt med sekvensnummer som primærnøkkel
        /// </summary>
        /// <param name="sekvensNummer">I primærnøkkel</param>
        public EpisodeDRGGrupperingRekkefølgeProsedyrekoderInputstringen(int sekvensNummer)
            : base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon,
                          ILogger logger)
        {
            using (var drgBeregning = new DRGBeregningLagKodeLister(konfigurasjon))
            {
                foreach (var episode in episoder)
                {
                    var prosedyrer = episode.Prosedyrer;
                    var drgGrupperingProsedyrekodeListe = drgBeregning.LagListeMedProsedyrekodeverdier(prosedyrer);

                    // The width 100 matches the procedure slot count used for opphold procedure
                    // strings and in EpisodeDRGGruppering's input line.
                    episode.DRGGrupperingProsedyrekodeListeStreng = drgBeregning.LagKommaseparertStreng(drgGrupperingProsedyrekodeListe, 100);
                }
            }
        }
    }
}

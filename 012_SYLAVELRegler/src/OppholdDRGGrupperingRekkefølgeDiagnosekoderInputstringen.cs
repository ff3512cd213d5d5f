/*
 * For each opphold, turns its conditions into a list of diagnosis code values with
 * DRGBeregningLagKodeLister and stores that list on the opphold as a comma-separated string of
 * width 60. The helper is built from the configuration and disposed after the loop. The episode
 * list passed in is not read.
 */
using System;
using System.Collections.Generic;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public class OppholdDRGGrupperingRekkefølgeDiagnosekoderInputstringen : RegelBase, IRegelOpphold
    {
        public Guid Id
        {
            get { return new Guid("7B61F56C-430D-458B-B680-6C2619EE2546"); }
        }

        public string Beskrivelse
        {
            get
            {
                return
                    "Regel for rekkefølge av diagnosekoder i inputstrengen for DRG-gruppering av Opphold";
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

        public OppholdDRGGrupperingRekkefølgeDiagnosekoderInputstringen()
        {
        }

        /// <summary>
        /// Konstruktør for opprettelse av et regelobjekt med sekvensnummer som primærnøkkel
        /// </summary>
        /// <param name="sekvensNummer">I primærnøkkel</param>
        public OppholdDRGGrupperingRekkefølgeDiagnosekoderInputstringen(int sekvensNummer)
            : base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon,
                          ILogger logger)
        {
            using (var drgBeregning = new DRGBeregningLagKodeLister(konfigurasjon))
            {
                foreach (var opphold in oppholdsListe)
                {
                    var tilstander = opphold.Tilstander;
                    var drgGrupperingDiagnoseverdier = drgBeregning.LagListeMedTilstandskodeverdier(tilstander);

                    // Width 60 matches the 60 diagnosis slots used in EpisodeDRGGruppering's input
                    // line.
                    opphold.DRGGrupperingDiagnosekodeListeStreng = drgBeregning.LagKommaseparertStreng(drgGrupperingDiagnoseverdier, 60);
                }
            }
        }
    }
}

using System;
using System.Collections.Generic;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Logg;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Arranging the input diagnosis codes to drggrouper.
    /// The primary diagnosis code must be placed first in the first 60 positions of the diagnosis code list. 
    /// </summary>
    public class EpisodeDRGGrupperingRekkefølgeDiagnosekoderInputstringen : RegelBase, IRegelOpphold
    {
        #region Egenskaper

        /// <summary>
        /// EpisodeDRGGrupperingRekkefølgeDiagnosekoderInputstringen
        /// {05FB9B02-087F-4A28-95AE-F43806FB015F}
        /// </summary>
        public Guid Id => new Guid("{05FB9B02-087F-4A28-95AE-F43806FB015F}");

        /// <summary>
        /// "Regel for rekkefølge av diagnosekoder i inputstrengen for DRG-gruppering av Episoder"
        /// </summary>
        public string Beskrivelse => "Regel for rekkefølge av diagnosekoder i inputstrengen for DRG-gruppering av Episoder";

        /// <summary>
        /// 01.01.2014
        /// </summary>
        public DateTime GyldigFraDato => new DateTime(2014, 1, 1);

        /// <summary>
        /// 31.12.2016
        /// </summary>
        public DateTime GyldigTilDato => new DateTime(2016, 12, 31);

        #endregion

        #region Konstruktør

        /// <summary>
        /// Initializes a new instance of the <see cref="EpisodeDRGGrupperingRekkefølgeDiagnosekoderInputstringen" /> class.
        /// </summary>
        public EpisodeDRGGrupperingRekkefølgeDiagnosekoderInputstringen() : base() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="EpisodeDRGGrupperingRekkefølgeDiagnosekoderInputstringen" /> class.
        /// </summary>
        /// <param name="sekvensNummer">Regelens plass i sekvensen av regler i Regelmotoren</param>
        public EpisodeDRGGrupperingRekkefølgeDiagnosekoderInputstringen(int sekvensNummer) : base(sekvensNummer) { }

        #endregion

        #region Metoder

        /// <summary>
        /// Angir rekkefølgen av diagnosekoder for DRG-gruppering. Primærdiagnose må angis i den første delen av strengen.
        /// </summary>
        /// <param name="episoder">Opphold.Episoder</param>
        /// <param name="oppholdsListe">Behandlingsforløp.Opphold</param>
        /// <param name="konfigurasjon">Regelmotorens konfigurasjonsinformasjon</param>
        /// <param name="logger">Mekanisme som sørger for at alle meldinger logges til logg for regelmotoren</param>
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // The helper is disposable, so it is created once for the whole run and released even
            // if an episode throws partway through the loop.
            using (var drgBeregningLagKodeLister = new DRGBeregningLagKodeLister(konfigurasjon))
            {
                foreach (var e in episoder)
                {
                    // The list has a split-up tilstand code per entry, so one tilstand holding
                    // several diagnosis codes in a single string yields several entries here.
                    List<string> diagnoseKodeListe;

                    //Liste av episodens tilstandskoder som inneholder flere diagnosekoder i en streng er splittet opp i egne tilstander. Tilstander angitt med rykkekode er også inkludert.
                    diagnoseKodeListe = drgBeregningLagKodeLister.LagListeMedTilstandskodeverdier(e.Tilstander);

                    // The 60 passed here is the limit the class summary gives for where the
                    // primary diagnosis must sit, so any code past that bound is beyond where the
                    // grouper expects it. The result is overwritten on every run, so rerunning the
                    // rule gives the same string.
                    e.DRGGrupperingDiagnosekodeListeStreng = drgBeregningLagKodeLister.LagKommaseparertStreng(diagnoseKodeListe, 60);
                }
            }
        }
        #endregion

    }

}

using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Tildeler bostedskommune på opphold til å være pasientens folkeregistrerte bostedskommune fra oppholdets første tellende episode.
    /// </summary>
    public class OppholdBostedskommune : RegelBase, IRegelOpphold
    {
        #region Egenskaper

        /// <summary>
        /// OppholdBostedskommune
        /// {24211498-7924-4292-96D1-4DAC65F477D8}
        /// </summary>
        public Guid Id => new Guid(@"24211498-7924-4292-96D1-4DAC65F477D8");

        /// <summary>
        /// "Regel for fastsettelse av pasientens bostedskommune gjeldende for oppholdet"
        /// </summary>
        public string Beskrivelse => "Regel for fastsettelse av pasientens bostedskommune gjeldende for oppholdet";

        /// <summary>
        /// 01.01.2014
        /// </summary>
        public DateTime GyldigFraDato => new DateTime(2014, 1, 1);

        /// <summary>
        /// 31.12.2099
        /// </summary>
        public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

        #endregion

        #region Konstruktør

        /// <summary>
        /// Initializes a new instance of the <see cref="OppholdBostedskommune" /> class.
        /// </summary>
        public OppholdBostedskommune() : base() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="OppholdBostedskommune" /> class.
        /// </summary>
        /// <param name="sekvensNummer">Regelens plass i sekvensen av regler i Regelmotoren</param>
        public OppholdBostedskommune(int sekvensNummer) : base(sekvensNummer) { }

        #endregion

        #region Metoder

        /// <summary>
        /// Tildeler kommunenummer i henhold til regelen over
        /// </summary>
        /// <param name="episoder">Opphold.Episoder</param>
        /// <param name="oppholdsListe">Behandlingsforløp.Opphold</param>
        /// <param name="konfigurasjon">Regelmotorens konfigurasjonsinformasjon</param>
        /// <param name="logger">Mekanisme som sørger for at alle meldinger logges til logg for regelmotoren</param>
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // Every opphold is assigned, so an earlier value on the opphold never survives this
            // rule.
            foreach (var opphold in oppholdsListe)
            {
                // The home municipality comes only from the first counting episode. First() throws
                // when that episode is not in the opphold's own episode list, for instance when
                // FørsteTellendeEpisode is null, so that property must be set by an earlier rule.
                // Reference equality is used, so a copy of the episode does not match.
                opphold.Kommunenummer = opphold.Episoder.Where(p => p == opphold.FørsteTellendeEpisode).Select(p => p.FolkeregistrertKommune).First();
            }
        }
        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// EpisodeInneholderPasientadministrertLegemiddelbehandling
    /// </summary>
    public class EpisodeInneholderPasientadministrertLegemiddelbehandling : RegelBase, IRegelOpphold
    {
        /// <summary>
        /// Procedure code for issuing an H prescription, used here as the marker for
        /// patient-administered medication. The match is exact and case-sensitive.
        /// </summary>
        private const string UtstedelseAvHReseptPåLegemiddel = "WL000";

        #region Egenskaper

        /// <summary>
        /// EpisodeInneholderPasientadministrertLegemiddelbehandling
        /// {A91BAE85-8346-4E77-870C-D9F988B6E872}
        /// </summary>
        public Guid Id => new Guid("A91BAE85-8346-4E77-870C-D9F988B6E872");

        /// <summary>
        /// "Regel for å evaluere om en episode inneholder informasjon om pasientadministrert legemiddelbehandling"
        /// </summary>
        public string Beskrivelse => "Regel for å evaluere om en episode inneholder informasjon om pasientadministrert legemiddelbehandling";

        /// <summary>
        /// 01.01.2014
        /// </summary>
        public DateTime GyldigFraDato => new DateTime(2014, 1, 1);

        /// <summary>
        /// 31.12.2019
        /// </summary>
        public DateTime GyldigTilDato => new DateTime(2019, 12, 31);

        #endregion

        #region Konstruktør

        /// <summary>
        /// Initializes a new instance of the <see cref="EpisodeInneholderPasientadministrertLegemiddelbehandling" /> class.
        /// </summary>
        public EpisodeInneholderPasientadministrertLegemiddelbehandling() : base() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="EpisodeInneholderPasientadministrertLegemiddelbehandling" /> class.
        /// </summary>
        /// <param name="sekvensNummer">Regelens plass i sekvensen av regler i Regelmotoren</param>
        public EpisodeInneholderPasientadministrertLegemiddelbehandling(int sekvensNummer) : base(sekvensNummer) { }

        #endregion

        #region Metoder

        /// <param name="episoder">Opphold.Episoder</param>
        /// <param name="oppholdsListe">Behandlingsforløp.Opphold</param>
        /// <param name="konfigurasjon">Regelmotorens konfigurasjonsinformasjon</param>
        /// <param name="logger">Mekanisme som sørger for at alle meldinger logges til logg for regelmotoren</param>
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // Reset per episode, so only a code found in this run sets the flag.
            foreach (var episode in episoder)
            {
                episode.Resultat.InneholderPasientadministrertLegemiddelbehandling = false;

                // Only the procedure list is null-checked. A procedure with null Koder makes
                // SelectMany throw.
                if (episode.Prosedyrer != null)
                {
                    // Codes from every procedure are pooled, so the code's position among a
                    // procedure's codes has no effect.
                    var inneholderUtstedelseAvHReseptPåLegemiddel = episode.Prosedyrer.SelectMany(p => p.Koder.Select(q => q.Verdi))
                        .Any(p => p == UtstedelseAvHReseptPåLegemiddel);

                    if (inneholderUtstedelseAvHReseptPåLegemiddel)
                    {
                        episode.Resultat.InneholderPasientadministrertLegemiddelbehandling = true;
                    }
                }
            }
        }

        #endregion
    }
}

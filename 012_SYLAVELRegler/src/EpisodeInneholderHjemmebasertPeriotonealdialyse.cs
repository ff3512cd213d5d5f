using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Regelen utfører følgende
    /// 
    /// 
    /// Regelen skal sjekke om episoden (json-objektet) inneholder prosedyrekoden A0093 HJEMMEBASERT PERITONEALDIALYSE
    /// 
    /// Setter egenskapen InneholderHjemmebasertPeriotonealdialyse hvis episoden inneholder koden
    /// </summary>
    public class EpisodeInneholderHjemmebasertPeriotonealdialyse : RegelBase, IRegelOpphold
    {
        /// <summary>
        /// Procedure code for home peritoneal dialysis, per the class summary. The match is exact
        /// and case-sensitive.
        /// </summary>
        private const string HjemmebasertPeritonealdialyse = "A0093";

        #region Egenskaper

        /// <summary>
        /// EpisodeInneholderHjemmebasertPeriotonealdialyse
        /// {FE527A5C-4A58-466A-A02A-CFA406C1A34B}
        /// </summary>
        public Guid Id => new Guid("FE527A5C-4A58-466A-A02A-CFA406C1A34B");

        /// <summary>
        /// "Regel for å evaluere om en episode inneholder informasjon om hjemmebasert peritonealdialyse"
        /// </summary>
        public string Beskrivelse => "Regel for å evaluere om en episode inneholder informasjon om hjemmebasert peritonealdialyse";

        /// <summary>
        /// 01.01.2014
        /// </summary>
        public DateTime GyldigFraDato => new DateTime(2014, 1, 1);

        /// <summary>
        /// 31.12.2020
        /// </summary>
        public DateTime GyldigTilDato => new DateTime(2020, 12, 31);

        #endregion

        #region Konstruktør

        /// <summary>
        /// Initializes a new instance of the <see cref="EpisodeInneholderHjemmebasertPeriotonealdialyse" /> class.
        /// </summary>
        public EpisodeInneholderHjemmebasertPeriotonealdialyse() : base() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="EpisodeInneholderHjemmebasertPeriotonealdialyse" /> class.
        /// </summary>
        /// <param name="sekvensNummer">Regelens plass i sekvensen av regler i Regelmotoren</param>
        public EpisodeInneholderHjemmebasertPeriotonealdialyse(int sekvensNummer) : base(sekvensNummer) { }

        #endregion

        #region Metoder

        /// <param name="episoder">Opphold.Episoder</param>
        /// <param name="oppholdsListe">Behandlingsforløp.Opphold</param>
        /// <param name="konfigurasjon">Regelmotorens konfigurasjonsinformasjon</param>
        /// <param name="logger">Mekanisme som sørger for at alle meldinger logges til logg for regelmotoren</param>
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // Reset per episode, so the flag is true only when the code is found in this run.
            foreach (var episode in episoder)
            {
                episode.Resultat.InneholderHjemmebasertPeriotonealdialyse = false;

                // Only a null procedure list is guarded. Each procedure's Koder list is read
                // without a check, so a procedure with null Koder throws.
                if (episode.Prosedyrer != null)
                {
                    // All codes of all procedures are flattened together, so the code counts
                    // wherever it appears, not only as the main code.
                    var inneholderHjPeritonealdialyse = episode.Prosedyrer.SelectMany(p => p.Koder.Select(q => q.Verdi))
                        .Any(p => p == HjemmebasertPeritonealdialyse);

                    if (inneholderHjPeritonealdialyse)
                    {
                        episode.Resultat.InneholderHjemmebasertPeriotonealdialyse = true;
                    }
                }
            }
        }

        #endregion
    }
}

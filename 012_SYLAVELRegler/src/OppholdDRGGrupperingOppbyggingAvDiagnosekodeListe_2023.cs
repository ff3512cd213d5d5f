/*
 * Builds, for each stay, the diagnosis code list used for DRG grouping. Utfør creates one
 * ListeMedDiagnosekodeverdier from the configuration and fills each stay's list from its
 * conditions. When more than one of the stay's episodes is valid for stay description, it appends
 * one code pair per such episode, holding that episode's DRG code with an empty second part. The
 * helper is disposed after all stays are processed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    using SYLAVEL.Logg;

    /// <summary>
    /// Regel for oppbygging av DiagnoseKodeListen som skal brukes for gruppering med DRG.
    /// </summary>
    public class OppholdDRGGrupperingOppbyggingAvDiagnosekodeListe_2023 : RegelBase, IRegelOpphold
    {
        /// <inheritdoc />
        public Guid Id => new Guid("2D783714-52CD-4F00-BD8B-00D4BD88620E");

        /// <inheritdoc />
        public string Beskrivelse => "Regel for oppbygging av DiagnosekodeListe for gruppering av Opphold";

        /// <inheritdoc />
        public DateTime GyldigFraDato => new DateTime(2023, 1, 1);

        /// <inheritdoc />
        public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

        /// <summary>
        /// Holds the configuration passed to the latest Utfør call; it is overwritten on each run.
        /// </summary>
        private Konfigurasjon _konfigurasjon { get; set; }

        /// <summary>
        /// Initierer en ny instans av klassen
        /// </summary>
        public OppholdDRGGrupperingOppbyggingAvDiagnosekodeListe_2023()
        {
        }

        /// <summary>
        /// Initierer en ny instans av klassen.
        /// </summary>
        /// <param name="sekvensNummer">Rekkefølgen regelen skal kjøres i</param>
        public OppholdDRGGrupperingOppbyggingAvDiagnosekodeListe_2023(int sekvensNummer)
            : base(sekvensNummer)
        {
        }

        /// <inheritdoc />
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            _konfigurasjon = konfigurasjon;
            var diagnosekodeVerdi = new ListeMedDiagnosekodeverdier(_konfigurasjon);
            foreach (var opphold in oppholdsListe)
            {
                // The generated list replaces whatever list the stay held before, so the DRG codes
                // appended below follow the condition-based codes.
                opphold.DRGGrupperingDiagnosekodeListe = diagnosekodeVerdi.Generer(opphold.Tilstander, true);

                // With zero or one valid episode nothing is appended; for example, two valid
                // episodes with DRGs add two extra pairs.
                if (opphold.Episoder.Count(e => e.Resultat.ErGyldigForOppholdsbeskrivelse) > 1)
                {
                    opphold.DRGGrupperingDiagnosekodeListe.AddRange(LagListeMedDRGKoderFraEpisoderSomErGyldigForOppholdsbeskrivelse(opphold.Episoder).ToList());
                }
            }

            diagnosekodeVerdi.Dispose();
        }

        private static DiagnosePar LagDiagnoseKodeparFraDRGKoder(Episode episode)
        {
            var drgKode = episode.Resultat.DRGBeregningResultat.DRG.DRGKode;
            // The DRG code becomes the first part of the pair; an episode whose DRG has no code
            // yields null, which the caller adds to the list as is.
            return drgKode == null ? null : new DiagnosePar(drgKode, string.Empty);
        }

        private static IEnumerable<DiagnosePar> LagListeMedDRGKoderFraEpisoderSomErGyldigForOppholdsbeskrivelse(IEnumerable<Episode> episoder)
        {
            var diagnosekoder = new List<DiagnosePar>();
            // Only episodes whose result is valid for stay description and carries a DRG
            // contribute; when none qualify, an empty list is returned.
            var episoderMedDRGKoder = episoder.Where(p => p.Resultat != null && p.Resultat.ErGyldigForOppholdsbeskrivelse && p.Resultat.DRGBeregningResultat != null && p.Resultat.DRGBeregningResultat.DRG != null).ToList();
            if (!episoderMedDRGKoder.Any())
            {
                return diagnosekoder;
            }

            var diagnoseKodepar = new List<DiagnosePar>();
            foreach (var episode in episoderMedDRGKoder)
            {
                diagnoseKodepar.Add(LagDiagnoseKodeparFraDRGKoder(episode));
            }

            return diagnoseKodepar;
        }
    }
}

/*
 * Builds each stay's diagnosis list for DRG grouping from the stay's conditions (Tilstander)
 * through ListeMedDiagnosekodeverdier. When more than one of the stay's episodes is marked valid
 * for the stay description, it also appends one pair per such episode, holding that episode's DRG
 * code and an empty second code. OppholdDRGGruppering later passes this list to the grouper.
 */
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    using System;

    public class OppholdDRGGrupperingOppbyggingAvDiagnosekodeListe : RegelBase, IRegelOpphold
    {
        #region IRegelOpphold Members

        public override Guid Id
        {
            get
            {
                return new Guid("84F13D03-1570-4020-9A1A-5BAB710A0BCC");
            }
        }

        public override string Beskrivelse
        {
            get { return "Regel for oppbygging av DiagnosekodeListe for gruppering av Opphold"; }
        }

        public override DateTime GyldigFraDato
        {
            get { return new DateTime(2017, 1, 1); }
        }

        public override DateTime GyldigTilDato
        {
            get { return new DateTime(2022, 12, 31); }
        }

        private Konfigurasjon _konfigurasjon { get; set; }

        public OppholdDRGGrupperingOppbyggingAvDiagnosekodeListe()
        {
        }

        public OppholdDRGGrupperingOppbyggingAvDiagnosekodeListe(int sekvensNummer):
            base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            _konfigurasjon = konfigurasjon;
            // Lag diagnoseliste
            var diagnosekodeVerdi = new ListeMedDiagnosekodeverdier(_konfigurasjon);
            foreach (var opphold in oppholdsListe)
            {
                // Replaces any list set by an earlier run rather than adding to it.
                opphold.DRGGrupperingDiagnosekodeListe = diagnosekodeVerdi.Generer(opphold.Tilstander, false);

                // This count checks only the flag, while the helper also needs a result and a DRG.
                // Three flagged episodes, one of them with no DRG, pass this test but add only two
                // pairs.
                var sum = opphold.Episoder.Count(e => e.Resultat.ErGyldigForOppholdsbeskrivelse);

                // Legg til de gyldige DRG koder fra Episodene for oppholdet hvis det er mer enn en episode i stay
                if (sum > 1)
                {
                    // Legg til de gyldige DRG koder fra Episodene for oppholdet
                    var diagnosekodeRader = opphold.DRGGrupperingDiagnosekodeListe;
                    // The AddRange changes the stay's own list, because diagnosekodeRader refers
                    // to the same object.
                    diagnosekodeRader.AddRange(LagListeMedDRGKoderFraEpisoderSomErGyldigForOppholdsbeskrivelse(opphold.Episoder).ToList());
                }
            }
            // The value generator is released once, after all stays.
            diagnosekodeVerdi.Dispose();
        }

        private static DiagnosePar LagDiagnoseKodeparFraDRGKoder(Episode episode)
        {
            var drgKode = episode.Resultat.DRGBeregningResultat.DRG.DRGKode;

            // Hvis koden er NULL skal vi ikke lage ett. Dette vil sannsynligvis føre til feil
            if (drgKode == null) { return null; }

            // The DRG code goes in Kode1 with an empty Kode2. In the input string this fills two
            // diagnosis fields.
            return new DiagnosePar(drgKode, string.Empty);
        }

        private static IEnumerable<DiagnosePar> LagListeMedDRGKoderFraEpisoderSomErGyldigForOppholdsbeskrivelse(IEnumerable<Episode> episoder)
        {
            var diagnosekodePar = new List<DiagnosePar>();

            // Finn de Episodene som brukes til gyldig oppholdsbeskrivelse
            var aktuelleEpisoder = episoder.Where(p => p.Resultat != null && p.Resultat.ErGyldigForOppholdsbeskrivelse && p.Resultat.DRGBeregningResultat != null && p.Resultat.DRGBeregningResultat.DRG != null).ToList();
          
            // Hvis det ikke finnes episoder, avslutt
            if (!aktuelleEpisoder.Any())
            {
                // Returns an empty list, so AddRange adds nothing.
                return diagnosekodePar;
            }

            var listeMedDiagnoseKoder = new List<DiagnosePar>();
            foreach (var episode in aktuelleEpisoder)
            {
                // Ta med hele DRG returen til komponenten
                listeMedDiagnoseKoder.Add(LagDiagnoseKodeparFraDRGKoder(episode));

            }
            return listeMedDiagnoseKoder;
        }

        #endregion
    }
}

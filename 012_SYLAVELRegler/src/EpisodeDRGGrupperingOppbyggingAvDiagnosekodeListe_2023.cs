/*
 * Builds, for each episode, the ordered list of diagnosis code pairs used as DRG grouping input,
 * and stores it on the episode. Utfør keeps the configuration in a field. For each episode,
 * LagListeMedDiagnosekodeverdier orders its conditions with the main condition first, has
 * LagDiagnoseparliste turn each condition into one or two pairs, and drops repeated pairs.
 * LagDiagnoseparliste works on a sorted copy of a condition's codes. It runs a fixed chain of
 * removal and move steps, driven by the user configuration's exception list, and then pairs the
 * first two codes that remain.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public class EpisodeDRGGrupperingOppbyggingAvDiagnosekodeListe_2023 : RegelBase, IRegelOpphold
    {
        public Guid Id => new Guid("95ABF326-5611-4CD9-B1BE-4ABC72B33613");
        public string Beskrivelse => "Regel for oppbygging av DiagnosekodeListe for gruppering av Episoder";
        public DateTime GyldigFraDato => new DateTime(2023, 01, 01);
        public DateTime GyldigTilDato => new DateTime(2099, 12, 31);
        /// <summary>
        /// Set by Utfør and read by the exclusion and move steps, so those steps depend on Utfør
        /// having run first; it holds the last configuration passed in.
        /// </summary>
        private Konfigurasjon _konfigurasjon { get; set; }
        public EpisodeDRGGrupperingOppbyggingAvDiagnosekodeListe_2023() { }
        public EpisodeDRGGrupperingOppbyggingAvDiagnosekodeListe_2023(int sekvensNummer) : base(sekvensNummer) { }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            _konfigurasjon = konfigurasjon;
            foreach (var episode in episoder)
            {
                episode.DRGGrupperingDiagnosekodeListe = LagListeMedDiagnosekodeverdier(episode.Tilstander);
            }
        }

        private List<DiagnosePar> LagListeMedDiagnosekodeverdier(List<Tilstand> tilstander)
        {
            var diagnoseparListe = new List<DiagnosePar>();
            if (tilstander is null || tilstander.Count == 0)
                return diagnoseparListe;

            // Conditions whose Koder is null are skipped entirely; if none remain, the result is
            // empty and gets no placeholder pair.
            var tilstanderMedKoder = tilstander.Where(p => p.Koder != null).ToList();
            if (!tilstanderMedKoder.Any())
                return diagnoseparListe;

            var koderFraTilstandHovedSekundærLest = new List<DiagnosePar>();

            // Main conditions come first, then the rest by TilstandNr. The duplicate check is
            // evaluated lazily for each pair, so it sees pairs already added earlier in this loop:
            // a pair equal in both codes to an earlier one is dropped, keeping the first
            // occurrence.
            foreach (var kodepar in tilstanderMedKoder
                .OrderByDescending(p => p.ErHovedtilstand)
                .ThenBy(p => p.TilstandNr)
                .ToList()
                .Select(tilstand => LagDiagnoseparliste(tilstand))
                .Where(diagnoseparlisteForTilstand => diagnoseparlisteForTilstand != null)
                .SelectMany(diagnoseparlisteForTilstand => diagnoseparlisteForTilstand, (diagnoseparlisteForTilstand, kodepar) => new { diagnoseparlisteForTilstand, kodepar })
                .Where(d => !diagnoseparListe.Any(p => p.Kode1 == d.kodepar.Kode1 && p.Kode2 == d.kodepar.Kode2))
                .Select(d => d.kodepar))
            {
                diagnoseparListe.Add(kodepar);
            }

            // With no main condition that has codes, an empty pair is put first so the first slot
            // stays reserved for the main condition. .Value throws if ErHovedtilstand is null.
            if (!tilstanderMedKoder.Any(p => p.ErHovedtilstand.Value))
                diagnoseparListe.Insert(0, new DiagnosePar(string.Empty, string.Empty));

            // The pairs are copied into a separate list, which is what the caller receives.
            foreach (var diagnosePar in diagnoseparListe)
            {
                koderFraTilstandHovedSekundærLest.Add(diagnosePar);
            }

            return koderFraTilstandHovedSekundærLest;
        }

        /// <summary>
        /// 1. Filtrer bort koder som det skal eksplueres
        /// 2. Sjekk om identifisert kode i kodeUnntakliste - da skal verdien flyttes
        /// </summary>
        private IEnumerable<DiagnosePar> LagDiagnoseparliste(Tilstand tilstand)
        {
            // ToList makes a new list, so the removals below change only this copy and not
            // tilstand.Koder.
            var sorterteKoder = tilstand.Koder.OrderBy(p => p.KodeNr).ToList();

            // Order matters: the exclusions run before the move check, which inspects whichever
            // code is second after them, and LagDiagnoseKodepar pairs what is left.
            // ErHovedtilstand.Value throws if it is null.
            EksklusjonAvTilleggskoderFraFørsteKodeparIInputstrengenForDRGgruppering(sorterteKoder, tilstand.ErHovedtilstand.Value);
            FjernATCKoder(sorterteKoder);
            EksklusjonAvKoderFraInputstrengenForDRGgruppering(sorterteKoder);
            var kodeParAvKoderFraSekudærTilstandSomSkalFlyttes = FlyttingAvKoderFraHovedtilstandTilAndreTilstanderIInputstrengenForDRGgruppering(sorterteKoder, tilstand.ErHovedtilstand.Value);
            var diagnoseKodeKodepar = LagDiagnoseKodepar(sorterteKoder, tilstand.ErHovedtilstand.Value);

            // Only a non-main condition with no codes left gets null here, and it then contributes
            // no pair; a main condition always gets a pair, so a moved pair is never lost at this
            // point.
            if (diagnoseKodeKodepar is null)
                return null;

            // The main pair comes first, then the moved pair; for example, codes A and B, with B
            // matching a move prefix, give (A, empty) and then (B, empty).
            var retur = new List<DiagnosePar> { diagnoseKodeKodepar };
            if (kodeParAvKoderFraSekudærTilstandSomSkalFlyttes is not null)
                retur.Add(kodeParAvKoderFraSekudærTilstandSomSkalFlyttes);

            return retur;
        }

        /// <summary>
        /// 1. Hvis ingen koder OG hovedtilstand settes default hoved diagnoseKode tomme verdier
        /// 2. Hvis ingen koder og ikke hovedtilstand ignoreres diagnosen (disse sjekker egentlig burde filtreres bort før man kommer hit :-()
        /// 3. Hvis 1 ulikt tom kode settes verdi i første kodepar
        /// 4. Hvis 2 ulikt tom kode settes verdi i andre kodepar i første kodepar
        /// </summary>
        private static DiagnosePar LagDiagnoseKodepar(List<Kode> sorterteKoder,
                                                                    bool erHovedtilstand)
        {
            // Codes after the second are never used in the pair.
            if ((sorterteKoder.Count == 0) & erHovedtilstand)
                return new DiagnosePar();

            if (sorterteKoder.Count == 0)
                return null;

            if (sorterteKoder.Count == 1)
            {
                return new DiagnosePar(sorterteKoder[0].Verdi, string.Empty);
            }

            if (sorterteKoder.Count >= 2)
            {
                return new DiagnosePar(sorterteKoder[0].Verdi, sorterteKoder[1].Verdi);
            }

            return null;
        }

        /// <summary>
        /// Fjerner ATC Koder fra listen med koder som skal sjekkes for eksklusjon (ATC koder skal aldri være del av konstellasjonen i inputstreng)
        /// </summary>
        private static void FjernATCKoder(ICollection<Kode> sorterteKoder)
        {
            // The matches are copied with ToList before removing, because removing from a
            // collection while enumerating it directly would throw.
            foreach (var koderSomSkalEksluderes in sorterteKoder
                .Where(k => k.Kodeverk == Konstanter.KodeverktypeATC).ToList())
            {
                sorterteKoder.Remove(koderSomSkalEksluderes);
            }
        }

        private void EksklusjonAvKoderFraInputstrengenForDRGgruppering(ICollection<Kode> sorterteKoder)
        {
            // Only exceptions of this type apply; a code matches when its Verdi starts with an
            // exception's Kode, so a Kode of X1 matches both X1 and X10.
            var kodeUnntaksListe = _konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(k => k.Unntakstype == "Eksklusjon av koder fra inputstrengen for DRG-gruppering").ToList();

            // The code with KodeNr 1 is never removed by this step, whatever prefix it matches.
            foreach (var koderSomSkalEksluderes in sorterteKoder.Where(k => kodeUnntaksListe.Any(u => k.Verdi.StartsWith(u.Kode) & k.KodeNr != 1)).ToList())
            {
                sorterteKoder.Remove(koderSomSkalEksluderes);
            }
        }

        private void EksklusjonAvTilleggskoderFraFørsteKodeparIInputstrengenForDRGgruppering(ICollection<Kode> sorterteKoder, bool erHovedtilstand)
        {
            // Applies only to the main condition, and only to ICD codes other than KodeNr 1; codes
            // of other code systems are untouched here.
            if (!erHovedtilstand) return;

            var kodeUnntaksListe = _konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(k => k.Unntakstype == "Eksklusjon av tilleggskoder fra første kodepar i inputstrengen for DRG-gruppering").ToList();

            foreach (var koderSomSkalEksluderes in sorterteKoder.Where(k => kodeUnntaksListe.Any(u => k.Verdi.StartsWith(u.Kode) && k.Kodeverk == Konstanter.KodeverktypeICD && k.KodeNr != 1)).ToList())
            {
                sorterteKoder.Remove(koderSomSkalEksluderes);
            }
        }

        private DiagnosePar FlyttingAvKoderFraHovedtilstandTilAndreTilstanderIInputstrengenForDRGgruppering(IList<Kode> sorterteKoder, bool erHovedtilstand)
        {
            if (!erHovedtilstand) return null;
            // A second code is needed, because only sorterteKoder[1] is tested against the move
            // prefixes.
            if (sorterteKoder.Count < 2) return null;

            var kodeUnntaksliste = _konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(k => k.Unntakstype == "Flytting av koder fra Hovedtilstand til Andre tilstander i inputstrengen for DRG-gruppering").ToList();

            if (!kodeUnntaksliste.Any(kodeUnntak => sorterteKoder[1].Verdi.StartsWith(kodeUnntak.Kode))) return null;

            // The second code becomes its own pair, with an empty second slot.
            var dg = new DiagnosePar(sorterteKoder[1].Verdi, string.Empty);

            var antall = sorterteKoder.Count;
            // Removing index 1 antall-1 times strips every code after the first; for example, 4
            // codes give 3 removals and leave one, so the main pair becomes (first code, empty).
            for (var i = 1; i < antall; i++)
            {
                sorterteKoder.Remove(sorterteKoder[1]);
            }
            
            return dg;
        }
    }
}

/*
 * Turns conditions and procedures into ordered lists of code values for a DRG grouping input
 * string, then joins a list into a fixed-length comma-separated string. For conditions, each
 * condition's codes are filtered by exception rules from the configuration and reduced to one or
 * two code pairs. The pairs are deduplicated, and the main condition's pair goes first. Procedure
 * codes are ordered by code number and deduplicated. LagKommaseparertStreng pads or cuts either
 * list to the requested length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public class DRGBeregningLagKodeLister : IDisposable
    {
        /// <summary>
        /// Exception codes are read from Brukerkonfigurasjon.KodeUnntaksListe, filtered by
        /// Unntakstype, on every call.
        /// </summary>
        private readonly Konfigurasjon _konfigurasjon;

        public DRGBeregningLagKodeLister(Konfigurasjon konfigurasjon)
        {
            _konfigurasjon = konfigurasjon;
        }

        public List<string> LagListeMedTilstandskodeverdier(List<Tilstand> tilstander)
        {
            var kodeverdier = new List<string>();

            if (tilstander == null || tilstander.Count == 0)
            {
                return kodeverdier;
            }
            // Conditions with a null Koder list are ignored entirely, including when deciding
            // later whether a main condition exists.
            var tilstanderMedKoder = tilstander.Where(p => p.Koder != null).ToList();
            if (!tilstanderMedKoder.Any())
            {
                return kodeverdier;
            }

            //Flytter ev. hovedtilstand først i lista
            var tilstanderSortert =  tilstanderMedKoder.OrderByDescending(p => p.ErHovedtilstand).ThenBy(p => p.TilstandNr).ToList();

            var kodeparListe = new List<Kodepar>();
            // The duplicate check runs lazily against kodeparListe as it grows. A pair is skipped
            // if one with the same D and M was already added, whether it came from an earlier
            // condition or from the same one.
            foreach (var kodepar in tilstanderSortert.Select(tilstand => LagKodeparliste(tilstand)).Where(kodeparlisteForTilstand => kodeparlisteForTilstand != null).SelectMany(kodeparlisteForTilstand => kodeparlisteForTilstand, (kodeparlisteForTilstand, kodepar) => new {kodeparlisteForTilstand, kodepar}).Where(d => !kodeparListe.Any(p => p.D == d.kodepar.D && p.M == d.kodepar.M)).Select(d => d.kodepar))
            {
                kodeparListe.Add(kodepar);
            }

            //Sjekk om det må legges til tomme verdier for hovedtilstand som ikke har diagnose
            var kodeUnntaksListe = _konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(k => k.Unntakstype == "Flytting av koder fra Hovedtilstand til Andre tilstander i inputstrengen for DRG-gruppering").ToList();
            // Indexing [0] is reached only when a main condition exists, and a main condition
            // always yields a pair, so the list is non-empty. If the main condition's only code is
            // a move-exception code, it cannot be moved because fewer than two codes remain. The
            // empty pair inserted here pushes it out of the first position instead.
            if (!tilstanderMedKoder.Any(p => p.ErHovedtilstand.Value) || kodeUnntaksListe.Any(k => kodeparListe[0].D == k.Kode))
            {
                kodeparListe.Insert(0, new Kodepar());
            }

            //Lag listen med verdier fra kodeparene i riktig rekkefølge
            foreach (var kodepar in kodeparListe)
            {
                // Values are appended pair by pair in list order, so the first pair's values start
                // the output.
                kodeverdier.AddRange(kodepar.ToList());
            }

            return kodeverdier;
        }

        public List<string> LagListeMedProsedyrekodeverdier(List<Prosedyre> prosedyrer)
        {
            List<string> koder = new List<string>();

            if (prosedyrer == null || prosedyrer.Count == 0)
            {
                return koder;
            }
            var prosedyrerMedKoder = prosedyrer.Where(p => p.Koder != null).ToList();
            if (!prosedyrerMedKoder.Any())
            {
                return koder;
            }

            // All codes numbered 1 and 2 come before all codes numbered 3 and up. The stable sort
            // keeps procedure order within each code number. Example: P1 has A#1, B#2 and C#3, and
            // P2 has D#1, which gives A, D, B, C.
            koder = prosedyrerMedKoder.OrderBy(p => p.ProsedyreNr).SelectMany(p => p.Koder).Where(k => k.KodeNr < 3).OrderBy(k => k.KodeNr).Select(k => k.Verdi).ToList();
            koder.AddRange(prosedyrerMedKoder.OrderBy(p => p.ProsedyreNr).SelectMany(p => p.Koder).Where(k => k.KodeNr >= 3).OrderBy(k => k.KodeNr).Select(k => k.Verdi));

            // Distinct keeps the first occurrence of a repeated value.
            return koder.Distinct().ToList();
        }

        private IEnumerable<Kodepar> LagKodeparliste(Tilstand tilstand)
        {
            // ToList works on a new list, so the removals below leave tilstand.Koder unchanged.
            var sorterteKoder = tilstand.Koder.OrderBy(p => p.KodeNr).ToList();

            EksklusjonAvTilleggskoderFraFørsteKodeparIInputstrengenForDRGgruppering(sorterteKoder, tilstand.ErHovedtilstand.Value);
            FjernATCKoder(sorterteKoder);
            EksklusjonAvKoderFraInputstrengenForDRGgruppering(sorterteKoder);
            var kodeparForEttVarHovedtilstand = FlyttingAvKoderFraHovedtilstandTilAndreTilstanderIInputstrengenForDRGgruppering(sorterteKoder, tilstand.ErHovedtilstand.Value);
            // The pair is built only after all exclusions and the move, from the first two codes
            // that remain.
            var kodepar = LagKodepar(sorterteKoder, tilstand.ErHovedtilstand.Value);
            // Null means a non-main condition has no codes left, and
            // LagListeMedTilstandskodeverdier drops it.
            if (kodepar == null)
            {
                return null;
            }
            var kodeparListe = new List<Kodepar> { kodepar };
            if (kodeparForEttVarHovedtilstand != null)
            {
                kodeparListe.Add(kodeparForEttVarHovedtilstand);
            }
            return kodeparListe;
        }

        private Kodepar LagKodepar(List<Kode> sorterteKoder, bool erHovedtilstand)
        {
            // A main condition always yields a pair, even an empty one, so it keeps its leading
            // place.
            if (sorterteKoder.Count == 0 & erHovedtilstand)
            {
                return new Kodepar();    
            }
            if (sorterteKoder.Count == 0)
            {
                return null;
            }
            if (sorterteKoder.Count == 1)
            {
                return new Kodepar {D = sorterteKoder[0].Verdi};
            }
            // Codes after the second are not used.
            if (sorterteKoder.Count >= 2)
            {
                return new Kodepar { D = sorterteKoder[0].Verdi, M = sorterteKoder[1].Verdi };
            }
            return null;
        }

        private void FjernATCKoder(ICollection<Kode> sorterteKoder)
        {
            foreach (Kode kode in sorterteKoder.Where(k => k.Kodeverk == Konstanter.KodeverktypeATC).ToList())
            {
                sorterteKoder.Remove(kode);
            }
        }

        private void EksklusjonAvKoderFraInputstrengenForDRGgruppering(ICollection<Kode> sorterteKoder)
        {
            var kodeUnntaksListe = _konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(k => k.Unntakstype == "Eksklusjon av koder fra inputstrengen for DRG-gruppering").ToList();

            // Matching is by prefix, and the code numbered 1 is never excluded.
            foreach (var kode in sorterteKoder.Where(k => kodeUnntaksListe.Any(u => k.Verdi.StartsWith(u.Kode) && k.KodeNr != 1)).ToList())
            {
                sorterteKoder.Remove(kode);
            }
        }

        private void EksklusjonAvTilleggskoderFraFørsteKodeparIInputstrengenForDRGgruppering(ICollection<Kode> sorterteKoder, bool erHovedtilstand)
        {
            if (!erHovedtilstand)
            {
                return;
            }
            var kodeUnntaksListe = _konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(k => k.Unntakstype == "Eksklusjon av tilleggskoder fra første kodepar i inputstrengen for DRG-gruppering").ToList();
            // Applies only to ICD codes on the main condition, again sparing the code numbered 1.
            foreach (var kode in sorterteKoder.Where(k => kodeUnntaksListe.Any(u => k.Verdi.StartsWith(u.Kode) && k.Kodeverk == Konstanter.KodeverktypeICD && k.KodeNr != 1)).ToList())
            {
                sorterteKoder.Remove(kode);
            }
        }

        private Kodepar FlyttingAvKoderFraHovedtilstandTilAndreTilstanderIInputstrengenForDRGgruppering(IList<Kode> sorterteKoder, bool erHovedtilstand)
        {
            // With fewer than two codes, nothing is moved, so the main condition keeps at least
            // one code.
            if (!erHovedtilstand || sorterteKoder.Count < 2)
            {
                return null;
            }

            var kodeUnntaksListe = _konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(k => k.Unntakstype == "Flytting av koder fra Hovedtilstand til Andre tilstander i inputstrengen for DRG-gruppering").ToList();
            // Only the first exact match is moved. Returning right after Remove means the loop
            // never continues over the changed list.
            foreach (var kode in sorterteKoder)
            {
                if (kodeUnntaksListe.Any(kodeUnntak => kode.Verdi == kodeUnntak.Kode))
                {
                    var kodeparForEttVarHovedtilstand = new Kodepar {D = kode.Verdi};
                    sorterteKoder.Remove(kode);
                    return kodeparForEttVarHovedtilstand;
                }
            }
            return null;
        }

        public string LagKommaseparertStreng(List<string> kodeverdier, int lengde)
        {
            var l = new List<string>();
            // Empty strings are appended to the caller's list itself until it reaches lengde.
            // Example: ["A","B"] with lengde 4 becomes "A,B,,". Longer lists are cut to lengde.
            for (int i = kodeverdier.Count; i < lengde; i++)
            {
                l.Add("");
            }
            kodeverdier.AddRange(l);
            return string.Join(",", kodeverdier.Take(lengde));
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Empty; derived classes can override this to release their own resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Bakgrunn for regelen: Det ble bedt om en regel som beregnet modifisert DRG og baserte Teknisk POS/Komplikasjonstillegg på denne.
    /// For å få dette til å fungere uten å etablere en ny beregningsmotor, ble det bestemt at Modifisert DRG kan genereres ved at det legges til nye
    /// Prosedyrekoder på oppholdet, som har en ekstra grupperingseffekt. Disse kodene legges også på oppholdets DRGGrupperingProsedyrekodeListe, som sendes i NPR-rapporteringen
    /// Det nære hold-kodeverket ble benyttet for å genere disse kodene
    /// </summary>
    public class OppholdGenereringAvTilleggTilProsedyrekodeliste_2023 : RegelBase, IRegelOpphold
    {
        public Guid Id => new Guid("3A98B9D8-0D70-4B73-8CD3-CDD62422BA82");
        public string Beskrivelse => "Regel for generering av tillegg til oppholdets prosedyrekodeliste";
        public DateTime GyldigFraDato => new DateTime(2023, 01, 01);
        public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

        public OppholdGenereringAvTilleggTilProsedyrekodeliste_2023()
        {
        }

        public OppholdGenereringAvTilleggTilProsedyrekodeliste_2023(int sekvensnummer) : base(sekvensnummer)
        {
        }

        /// <summary>
        /// Each stay is checked independently against every condition below, so one stay can
        /// receive several SYLAVEL codes. Every code goes both into the grouping code list and into the
        /// procedures, and each new procedure is numbered one past the current procedure count.
        /// </summary>
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // The query is deferred, so the exception list is filtered again each time the
            // main-condition check below reads it.
            var kodeUnntak = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "Hovedtilstand som krever bitilstand i DRG");

            foreach (var opphold in oppholdsListe)
            {
                if (opphold.ErPHVEllerTSB)
                {
                    opphold.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_002");
                    opphold.Prosedyrer.Add(new Prosedyre
                    {
                        OpphavEpisode = null,
                        ProsedyreNr = opphold.Prosedyrer.Count + 1,
                        Koder = new List<Kode> { new Kode { KodeNr = 1, Verdi = "SYLAVEL_002", Kodeverk = "SYLAVEL" } }
                    });
                }

                if (opphold.Hovedepisode?.InnmåteHastegrad == 1)
                {
                    opphold.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_003");
                    opphold.Prosedyrer.Add(new Prosedyre
                    {
                        OpphavEpisode = null,
                        ProsedyreNr = opphold.Prosedyrer.Count + 1,
                        Koder = new List<Kode> { new Kode { KodeNr = 1, Verdi = "SYLAVEL_003", Kodeverk = "SYLAVEL" } }
                    });
                }

                // Unlike the urgency check above, this dereferences Hovedepisode without a null
                // check, so every stay reaching this point must have a main episode.
                if (opphold.Hovedepisode.Kontakt?.Type == 7)
                {
                    opphold.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_004");
                    opphold.Prosedyrer.Add(new Prosedyre
                    {
                        OpphavEpisode = null,
                        ProsedyreNr = opphold.Prosedyrer.Count + 1,
                        Koder = new List<Kode> { new Kode { KodeNr = 1, Verdi = "SYLAVEL_004", Kodeverk = "SYLAVEL" } }
                    });
                }

                if (opphold.Hovedepisode.Kontakt?.Type == 6)
                {
                    opphold.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_006");
                    opphold.Prosedyrer.Add(new Prosedyre
                    {
                        OpphavEpisode = null,
                        ProsedyreNr = opphold.Prosedyrer.Count + 1,
                        Koder = new List<Kode> { new Kode { KodeNr = 1, Verdi = "SYLAVEL_006", Kodeverk = "SYLAVEL" } }
                    });
                }

                if (opphold.Hovedepisode.Enheter != null)
                {
                    // Matches on code prefix, so any department code beginning with one of the
                    // three prefixes qualifies. Units with a null code are skipped.
                    if (opphold.Hovedepisode.Enheter.Any(e => e.OffisiellAvdelingskode != null && (e.OffisiellAvdelingskode.StartsWith("B99981") || e.OffisiellAvdelingskode.StartsWith("B99982") || e.OffisiellAvdelingskode.StartsWith("B99983"))))
                    {
                        opphold.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_007");
                        opphold.Prosedyrer.Add(new Prosedyre
                        {
                            OpphavEpisode = null,
                            ProsedyreNr = opphold.Prosedyrer.Count + 1,
                            Koder = new List<Kode> { new Kode { KodeNr = 1, Verdi = "SYLAVEL_007", Kodeverk = "SYLAVEL" } }
                        });
                    }
                }

                // Only a condition explicitly marked as main, with a null flag counting as not
                // main, whose codes include an exception code triggers the pair comparison.
                if (opphold.Tilstander.Any(t =>
                {
                    if (t.ErHovedtilstand.HasValue)
                    {
                        if (t.ErHovedtilstand.Value)
                        {
                            return kodeUnntak.Any(u => t.Koder.Any(k => k.Verdi == u.Kode));
                        }
                    }
                    return false;
                }))
                {
                    var kodeparListe = new List<DiagnosePar>();
                    var kodeparListeUnik = new List<DiagnosePar>();
                    foreach (var tilstand in opphold.Tilstander)
                    {
                        // This reads ErHovedtilstand.Value for every condition on the stay, so all
                        // of them must have the flag set, not just the main one.
                        kodeparListe.Add(LagDiagnoseKodepar(tilstand.Koder, tilstand.ErHovedtilstand.Value));
                    }

                    // Removes duplicate code pairs by comparing the first two codes. For example,
                    // main A/B plus secondary A/B gives one unique pair, and SYLAVEL_008 is added.
                    foreach (var kodepar in kodeparListe)
                    {
                        if (kodepar != null && !kodeparListeUnik.Any(p => p.Kode1 == kodepar.Kode1 && p.Kode2 == kodepar.Kode2))
                        {
                            kodeparListeUnik.Add(kodepar);
                        }
                    }

                    // Exactly one distinct pair means the stay has no secondary condition with
                    // different codes than the main condition.
                    if (kodeparListeUnik.Count == 1)
                    {
                        opphold.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_008");
                        opphold.Prosedyrer.Add(new Prosedyre
                        {
                            OpphavEpisode = null,
                            ProsedyreNr = opphold.Prosedyrer.Count + 1,
                            Koder = new List<Kode> { new Kode { KodeNr = 1, Verdi = "SYLAVEL_008", Kodeverk = "SYLAVEL" } }
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Builds a pair from the first two codes in list order. A single code is paired with an
        /// empty string, and an empty code list gives an empty pair for a main condition and null
        /// otherwise.
        /// </summary>
        private static DiagnosePar LagDiagnoseKodepar(List<Kode> sorterteKoder, bool erHovedtilstand)
        {
            if (sorterteKoder.Count == 0 & erHovedtilstand)
            {
                return new DiagnosePar();
            }
            else if (sorterteKoder.Count == 0) { return null; }
            else if (sorterteKoder.Count == 1) { return new DiagnosePar(sorterteKoder[0].Verdi, string.Empty); }
            else if (sorterteKoder.Count >= 2) { return new DiagnosePar(sorterteKoder[0].Verdi, sorterteKoder[1].Verdi); }
            return null;
        }
    }
}

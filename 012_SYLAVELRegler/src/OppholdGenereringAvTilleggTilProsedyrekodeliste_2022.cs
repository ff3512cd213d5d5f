using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Logg;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Adds SYLAVEL marker codes to each stay, both to the DRG grouping code list and as extra
    /// procedures with no source episode, so each marker is counted by grouping and is visible in
    /// the procedure list.
    /// </summary>
    public class OppholdGenereringAvTilleggTilProsedyrekodeliste_2022 : RegelBase, IRegelOpphold
    {
        public Guid Id => Guid.Parse("02D9B4A9-C3D3-4F12-84F0-1142668B31AD");

        public string Beskrivelse => "Regel for generering av tillegg til oppholdets prosedyrekodeliste";

        public DateTime GyldigFraDato => new DateTime(2022, 1, 1);

        public DateTime GyldigTilDato => new DateTime(2022, 12, 31);

        public OppholdGenereringAvTilleggTilProsedyrekodeliste_2022() : base() { }

        public OppholdGenereringAvTilleggTilProsedyrekodeliste_2022(int sekvensnummer) : base(sekvensnummer) { }
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            var kodeUnntak = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "Hovedtilstand som krever bitilstand i DRG");
            foreach (var opphold in oppholdsListe)
            {
                
                // SYLAVEL_002 for PHV/TSB
                if (opphold.ErPHVEllerTSB)
                {
                    opphold.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_002");
                    // ProsedyreNr is Count + 1 at the time of adding, so markers added later in
                    // this loop get the next numbers, e.g. 3 existing procedures give 4, then 5.
                    opphold.Prosedyrer.Add(new Prosedyre() { OpphavEpisode = null, ProsedyreNr = opphold.Prosedyrer.Count + 1, Koder = new List<Kode>() { new Kode() { KodeNr = 1, Verdi = "SYLAVEL_002", Kodeverk = "SYLAVEL" } } });
                }                  
                
                // SYLAVEL_003 for øyeblikkelig hjelp innleggelse
                if (opphold.Hovedepisode?.InnmåteHastegrad == 1)
                {
                    opphold.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_003");
                    opphold.Prosedyrer.Add(new Prosedyre() { OpphavEpisode = null, ProsedyreNr = opphold.Prosedyrer.Count + 1, Koder = new List<Kode>() { new Kode() { KodeNr = 1, Verdi = "SYLAVEL_003", Kodeverk = "SYLAVEL" } } });
                }

                // SYLAVEL_004 for dag-/observasjonsopphold
                if (opphold.Hovedepisode.Kontakt?.Type == 7)
                {
                    opphold.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_004");
                    opphold.Prosedyrer.Add(new Prosedyre() { OpphavEpisode = null, ProsedyreNr = opphold.Prosedyrer.Count + 1, Koder = new List<Kode>() { new Kode() { KodeNr = 1, Verdi = "SYLAVEL_004", Kodeverk = "SYLAVEL" } } });
                }

                // SYLAVEL_005 for utskrivingsdato før 1 Juli
                if (opphold.UtDatoTid != null)
                {
                    // Only the month is compared, so any discharge in January to June qualifies
                    // whatever the year.
                    if (opphold.UtDatoTid.Value.Month < 7)
                    {
                        opphold.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_005");
                        opphold.Prosedyrer.Add(new Prosedyre() { OpphavEpisode = null, ProsedyreNr = opphold.Prosedyrer.Count + 1, Koder = new List<Kode>() { new Kode() { KodeNr = 1, Verdi = "SYLAVEL_005", Kodeverk = "SYLAVEL" } } });
                    }   
                }
                
                // SYLAVEL_006 for Individuell plan
                if (opphold.Hovedepisode.Kontakt?.Type == 6)
                {
                    opphold.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_006");
                    opphold.Prosedyrer.Add(new Prosedyre() { OpphavEpisode = null, ProsedyreNr = opphold.Prosedyrer.Count + 1, Koder = new List<Kode>() { new Kode() { KodeNr = 1, Verdi = "SYLAVEL_006", Kodeverk = "SYLAVEL" } } });
                }

                // SYLAVEL_007 for HF en enhet
                if (opphold.Hovedepisode.Enheter != null)
                {
                    // Matches on the prefix only, so longer department codes beginning with these
                    // values also qualify; at most one SYLAVEL_007 is added even if several units
                    // match.
                    if
                    (
                        opphold.Hovedepisode.Enheter.Any(e => e.OffisiellAvdelingskode != null && (
                                                                                                    e.OffisiellAvdelingskode.StartsWith("B99981") ||
                                                                                                    e.OffisiellAvdelingskode.StartsWith("B99982") ||
                                                                                                    e.OffisiellAvdelingskode.StartsWith("B99983")
                                                                                                  )
                                                             )
                    )
                    {
                        opphold.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_007");
                        opphold.Prosedyrer.Add(new Prosedyre() { OpphavEpisode = null, ProsedyreNr = opphold.Prosedyrer.Count + 1, Koder = new List<Kode>() { new Kode() { KodeNr = 1, Verdi = "SYLAVEL_007", Kodeverk = "SYLAVEL" } } });
                    }
                }

                // SYLAVEL_008 for Diagnose- og prosedyreunntak med kun hovedtilstanden
                if (opphold.Tilstander.Any(t => t.ErHovedtilstand == true && kodeUnntak.Any(u => t.Koder.Any(k => k.Verdi == u.Kode))))
                {
                    var kodepar = new List<DiagnosePar>();
                    var nyeKodepar = new List<DiagnosePar>();

                    foreach (var tilstand in opphold.Tilstander)
                    {
                        // lager kodepar for hver tilstand.
                        kodepar.Add(LagDiagnoseKodepar(tilstand.Koder, (bool)tilstand.ErHovedtilstand));
                    }

                    // fjerner duplikate kodepar.
                    foreach (var item in kodepar)
                    {
                        // Pairs are compared by both codes, so a condition repeated with the same
                        // first two codes counts once. A null pair from a codeless secondary
                        // condition is skipped.
                        if (item != null && !nyeKodepar.Any(p => p.Kode1 == item.Kode1 && p.Kode2 == item.Kode2))
                        {
                            nyeKodepar.Add(item);
                        }
                    }
                    
                    // hvis hovedtilstanden er den eneste tilstanden på oppholdet legges det inn en SYLAVEL_008 i DRGGrupperingProsedyrekodeListe og Prosedyrer-listen
                    if (nyeKodepar.Count == 1)
                    {
                        opphold.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_008");
                        opphold.Prosedyrer.Add(new Prosedyre() { OpphavEpisode = null, ProsedyreNr = opphold.Prosedyrer.Count + 1, Koder = new List<Kode>() { new Kode() { KodeNr = 1, Verdi = "SYLAVEL_008", Kodeverk = "SYLAVEL" } } });
                    }
                }
            }
        }
        
        // Hjelpemetode for å lage kodepar av tilstand-koder (ICD-10 og KSP)
        private static DiagnosePar LagDiagnoseKodepar(List<Kode> sorterteKoder, bool erHovedtilstand)
        {
            // A main condition with no codes still yields an empty pair so it is counted; a
            // secondary condition with no codes yields null.
            if (sorterteKoder.Count == 0 & erHovedtilstand)
            {
                return new DiagnosePar();
            }
            else if (sorterteKoder.Count == 0)
            {
                return null;
            }
            else if (sorterteKoder.Count == 1)
            {
                return new DiagnosePar(sorterteKoder[0].Verdi, string.Empty);
            }

            else if (sorterteKoder.Count >= 2)
            {
                return new DiagnosePar(sorterteKoder[0].Verdi, sorterteKoder[1].Verdi);
            }
            return null;
        }
    }
}

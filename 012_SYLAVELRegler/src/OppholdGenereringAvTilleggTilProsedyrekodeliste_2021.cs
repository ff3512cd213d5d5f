using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Appends SYLAVEL codes describing the stay both to the grouping procedure code list and as new
    /// procedures with their own numbers.
    /// </summary>
    public class OppholdGenereringAvTilleggTilProsedyrekodeliste_2021 : RegelBase, IRegelOpphold
    {
        public Guid Id { get { return new Guid("7180E90A-AA7E-4295-A396-23F27D937840"); } }
        public string Beskrivelse { get { return "Regel for generering av tillegg til oppholdets prosedyrekodeliste"; } }
        public DateTime GyldigFraDato { get { return new DateTime(2021, 01, 01); } }
        public DateTime GyldigTilDato { get { return new DateTime(2021, 12, 31); } }

        public OppholdGenereringAvTilleggTilProsedyrekodeliste_2021() { }
        public OppholdGenereringAvTilleggTilProsedyrekodeliste_2021(int sekvensnummer) : base(sekvensnummer) { }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (Opphold opphold in oppholdsListe)
            {
                #region Generering av SYLAVEL_002
                // Each code is added to both lists so the result list and the procedure list stay
                // in step.
                if (opphold.ErPHVEllerTSB)
                {
                    //Presiser PHV Eller TSB for resultatlisten
                    opphold.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_002");

                    //Legg på kodelista aswell
                    opphold.Prosedyrer.Add(new Prosedyre() { OpphavEpisode = null, ProsedyreNr = opphold.Prosedyrer.Count + 1, Koder = new List<Kode>() { new Kode() { KodeNr = 1, Verdi = "SYLAVEL_002", Kodeverk = "SYLAVEL" } } });
                }
                #endregion
                #region Generering av SYLAVEL_003
                if (opphold.Hovedepisode?.InnmåteHastegrad == 1)
                {
                    //Presiser SYLAVEL_003 for resultatlisten
                    opphold.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_003");

                    //Legg på kodelista aswell
                    opphold.Prosedyrer.Add(new Prosedyre() { OpphavEpisode = null, ProsedyreNr = opphold.Prosedyrer.Count + 1, Koder = new List<Kode>() { new Kode() { KodeNr = 1, Verdi = "SYLAVEL_003", Kodeverk = "SYLAVEL" } } });
                }
                #endregion
                #region Generering av SYLAVEL_004
                // From here on Hovedepisode is dereferenced without a null check, unlike the
                // SYLAVEL_003 check above.
                if (opphold.Hovedepisode.Kontakt?.Type == 7)
                {
                    //Presiser SYLAVEL_004 for resultatlisten
                    opphold.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_004");

                    //Legg på kodelista aswell
                    opphold.Prosedyrer.Add(new Prosedyre() { OpphavEpisode = null, ProsedyreNr = opphold.Prosedyrer.Count + 1, Koder = new List<Kode>() { new Kode() { KodeNr = 1, Verdi = "SYLAVEL_004", Kodeverk = "SYLAVEL" } } });
                }
                #endregion
                #region Generering av SYLAVEL_005
                // Only stays with an end date can get SYLAVEL_005; a date in January to June
                // qualifies, so month 6 does and month 7 does not.
                if (opphold.UtDatoTid != null)
                {
                    //Generere SYLAVEL_005 hvis utdato er i måned 1-6
                    if (opphold.UtDatoTid.Value.Month < 7)
                    {
                        //Presiser SYLAVEL_005 for resultatlisten
                        opphold.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_005");

                        //Legg på kodelista aswell
                        opphold.Prosedyrer.Add(new Prosedyre() { OpphavEpisode = null, ProsedyreNr = opphold.Prosedyrer.Count + 1, Koder = new List<Kode>() { new Kode() { KodeNr = 1, Verdi = "SYLAVEL_005", Kodeverk = "SYLAVEL" } } });
                    }
                }
                #endregion
                #region Generering av SYLAVEL_006
                if (opphold.Hovedepisode.Kontakt?.Type == 6)
                {
                    //Presiser SYLAVEL_006 for resultatlisten
                    opphold.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_006");

                    //Legg på kodelista aswell
                    opphold.Prosedyrer.Add(new Prosedyre() { OpphavEpisode = null, ProsedyreNr = opphold.Prosedyrer.Count + 1, Koder = new List<Kode>() { new Kode() { KodeNr = 1, Verdi = "SYLAVEL_006", Kodeverk = "SYLAVEL" } } });
                }
                #endregion
                #region Generering av SYLAVEL_007
                if (opphold.Hovedepisode.Enheter != null)
                {
                    // Any unit of the main episode whose official department code starts with one
                    // of the three prefixes adds SYLAVEL_007 once; null codes are skipped.
                    if (opphold.Hovedepisode.Enheter.Any(e => e.OffisiellAvdelingskode != null && (e.OffisiellAvdelingskode.StartsWith("B99981") || e.OffisiellAvdelingskode.StartsWith("B99982") || e.OffisiellAvdelingskode.StartsWith("B99983"))))
                    {
                        //Presiser SYLAVEL_007 for resultatlisten
                        opphold.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_007");

                        //Legg på kodelista aswell
                        opphold.Prosedyrer.Add(new Prosedyre() { OpphavEpisode = null, ProsedyreNr = opphold.Prosedyrer.Count + 1, Koder = new List<Kode>() { new Kode() { KodeNr = 1, Verdi = "SYLAVEL_007", Kodeverk = "SYLAVEL" } } });
                    }
                }
                #endregion
            }
        }
    }

}

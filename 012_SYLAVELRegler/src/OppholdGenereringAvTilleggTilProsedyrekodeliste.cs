using System.Collections.Generic;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Legger til spesielle prosedyrekoder i oppholdsnivåets grupperingsliste som sendes til DRG-Grouper 
    /// (f.eks. psykisk helsevern eller TSB, akutt innleggelse eller utskrevet før 1.juli)
    /// </summary>
    /// <seealso cref="SYLAVEL.Regler.RegelBase" />
    /// <seealso cref="SYLAVEL.Regler.IRegelOpphold" />
    /// <seealso cref="SYLAVEL.Regler.IRegel" />
    public class OppholdGenereringAvTilleggTilProsedyrekodeliste : RegelBase, IRegelOpphold
    {
        public System.Guid Id => new System.Guid("DDAD19B5-643E-44FA-A035-AD4C444AE102");
        public string Beskrivelse => "Regel for generering av tillegg til oppholdets prosedyrekodeliste";
        public System.DateTime GyldigFraDato => new System.DateTime(2017, 1, 1);
        public System.DateTime GyldigTilDato => new System.DateTime(2020, 12, 31);

        public OppholdGenereringAvTilleggTilProsedyrekodeliste()
        {
        }


        public OppholdGenereringAvTilleggTilProsedyrekodeliste(int sekvensnummer) : base(sekvensnummer)
        {
        }

        // CSharpier-ignore-start
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // Each stay is checked against four independent conditions, so one stay can receive
            // several of the codes SYLAVEL_002 to SYLAVEL_005, always added in that order.
            foreach (Opphold opphold in oppholdsListe)
            {
                if (opphold.ErPHVEllerTSB)
                {
                    // The code goes both into the grouping list sent to the grouper and into the
                    // stay's procedure list. Both lists must be updated together so that they stay
                    // in step.
                    opphold.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_002");
                    // ProsedyreNr is taken from the current count before the add. With three
                    // procedures already present, the new one becomes number 4, and a second added
                    // code becomes number 5.
                    opphold.Prosedyrer.Add(new Prosedyre() {OpphavEpisode = null, ProsedyreNr = opphold.Prosedyrer.Count + 1, Koder = new List<Kode>() {new Kode() {KodeNr = 1, Verdi = "SYLAVEL_002", Kodeverk = "SYLAVEL"}} } );
                }

                // The null-conditional operator makes a stay without a main episode compare null
                // to 1. That comparison is false, so no code is added.
                if (opphold.Hovedepisode?.InnmåteHastegrad == 1)
                {
                    opphold.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_003");
                    opphold.Prosedyrer.Add(new Prosedyre() {OpphavEpisode = null, ProsedyreNr = opphold.Prosedyrer.Count + 1, Koder = new List<Kode>() {new Kode() {KodeNr = 1, Verdi = "SYLAVEL_003", Kodeverk = "SYLAVEL"}} } );
                }

                // This is false when either the main episode or its contact is missing.
                if (opphold.Hovedepisode?.Kontakt?.IndirekteAktivitet == 13)
                {
                    opphold.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_004");
                    opphold.Prosedyrer.Add(new Prosedyre() {OpphavEpisode = null, ProsedyreNr = opphold.Prosedyrer.Count + 1, Koder = new List<Kode>() {new Kode() {KodeNr = 1, Verdi = "SYLAVEL_004", Kodeverk = "SYLAVEL"}} } );
                }

                if (opphold.UtDatoTid != null)
                {
                    // Only the month is tested, not the year. A discharge in any January to June
                    // gives SYLAVEL_005, and July to December never does.
                    if (opphold.UtDatoTid.Value.Month < 7)
                    {
                        opphold.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_005");
                        opphold.Prosedyrer.Add(new Prosedyre() {OpphavEpisode = null, ProsedyreNr = opphold.Prosedyrer.Count + 1, Koder = new List<Kode>() {new Kode() {KodeNr = 1, Verdi = "SYLAVEL_005", Kodeverk = "SYLAVEL"}} } );
                    }
                }
            }
        }
        // CSharpier-ignore-end
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public class EpisodeGenereringAvTilleggTilProsedyrekodeliste_2022 : RegelBase, IRegelOpphold
    {
        public Guid Id => new Guid("3B5A3522-3A27-4BF2-876F-C4DA5CE7DB6E");
        public string Beskrivelse => "Regel for generering av tillegg til episodens prosedyrekodeliste";
        public DateTime GyldigFraDato => new DateTime(2022, 1, 1);
        public DateTime GyldigTilDato => new DateTime(2022, 12, 31);
        public EpisodeGenereringAvTilleggTilProsedyrekodeliste_2022() : base() { }
        public EpisodeGenereringAvTilleggTilProsedyrekodeliste_2022(int sekvensnummer) : base(sekvensnummer) { }

        /// <summary>
        /// Denne regelen legger til pseudokoder i listen over prosedyrekoder for DRG-gruppering av episoden.
        /// 
        /// Tabellen under beskriver SYLAVEL-koden og hvilken tilstand som gir koden.
        /// 
        /// 
        /// Bitilstand
        /// 
        /// 1.	SYLAVEL_002    Dersom eventuell Epsode er PHV eller TSB-behandling
        /// 2.	SYLAVEL_003    Dersom eventuell Episode har innmåte hastegrad 1        
        /// 3.	SYLAVEL_004    Dersom eventuell Episode har en kontakt av typen 7.  
        /// 4.	SYLAVEL_005    Dersom episodens utdato er i første halvår
        /// 5.	SYLAVEL_006    Dersom eventuelle Episode har en kontakt av typen 6
        /// 6.	SYLAVEL_007    Dersom eventuelle Episode har en stedkode/avdelingskode knyttet til teameenheter
        /// 7.	SYLAVEL_008    Dersom eventuelle Episode har én diagnosekode som representerer en hovedtilstand som krever bitilstand i DRG. 
        /// 
        /// Postkondisjon:
        /// 
        /// Pseudokodene er lagt til i DRGGrupperingProsedyrekodeListe.
        /// </summary>
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, SYLAVEL.Model.Konfigurasjon.Konfigurasjon konfigurasjon, ILogger logger)
        {
            // The type is matched exactly. Codes from this list are compared by exact value with
            // the first diagnosis entry below.
            IEnumerable<KodeUnntak> kodeUnntakBitilstandKrav = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "Hovedtilstand som krever bitilstand i DRG");

            // Each pseudo code has its own independent condition, so one episode may get several
            // codes. None of them is checked for duplicates.
            foreach (var episode in episoder)
            {
                //SYLAVEL_002
                if (episode.Resultat?.ErPHVEllerTSB ?? false)
                {
                    episode.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_002");
                }
                //SYLAVEL_003                
                if (episode.InnmåteHastegrad.GetValueOrDefault() == 1)
                {
                    episode.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_003");
                }
                //SYLAVEL_004                
                if (episode.Kontakt?.Type == 7)
                {
                    episode.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_004");
                }
                //SYLAVEL_005
                if (episode.UtDatoTid.HasValue)
                {
                    // Months 1 to 6 count as the first half-year. An out-date of 30 June gives
                    // SYLAVEL_005, while 1 July does not.
                    if (episode.UtDatoTid.Value.Month < 7)
                    {
                        episode.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_005");
                    }
                }
                //SYLAVEL_006
                if (episode.Kontakt?.Type == 6)
                {
                    episode.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_006");
                }
                //SYLAVEL_007 - Dersom episodens stedkode/avdelingskode er knyttet til et parkeringsavdeling for en teameenhet. 
                if (episode.Enheter !=null)
                {
                    if (episode.Enheter.Any(e => e.OffisiellAvdelingskode != null && (e.OffisiellAvdelingskode.StartsWith("B99981") || e.OffisiellAvdelingskode.StartsWith("B99982") || e.OffisiellAvdelingskode.StartsWith("B99983"))))                        
                    {
                        episode.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_007");
                    }
                }
                //SYLAVEL_008
                if (episode.DRGGrupperingDiagnosekodeListe.Count >0  && kodeUnntakBitilstandKrav.Any(u => episode.DRGGrupperingDiagnosekodeListe[0].Kode1 == u.Kode || episode.DRGGrupperingDiagnosekodeListe[0].Kode2 == u.Kode))
                {
                    // The code is added only when that entry is the sole diagnosis entry. With two
                    // or more entries, no code is added.
                    if (episode.DRGGrupperingDiagnosekodeListe.Count == 1)
                    {
                            episode.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_008");
                    }
                }
            }
        }
    }
}

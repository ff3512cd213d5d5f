/*
 * Appends marker codes to each episode's procedure code list used for DRG grouping, one for each
 * condition the episode meets. The conditions draw on the flag set by the mental health/addiction
 * rule, arrival urgency, contact type, discharge date and unit codes. Codes are added without
 * checking for existing entries, so running the rule twice on the same episodes adds them twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public class EpisodeGenereringAvTilleggTilProsedyrekodeliste_2021 : RegelBase, IRegelOpphold
    {
        public Guid Id => new Guid("AD57F664-104E-4DCC-9B8E-6A1212175FD9");
        public string Beskrivelse => "Regel for generering av tillegg til episodens prosedyrekodeliste";
        public DateTime GyldigFraDato => new DateTime(2021, 1, 1);
        public DateTime GyldigTilDato => new DateTime(2021, 12, 31);

        public EpisodeGenereringAvTilleggTilProsedyrekodeliste_2021() : base()
        {

        }

        public EpisodeGenereringAvTilleggTilProsedyrekodeliste_2021(int sekvensnummer) : base(sekvensnummer)
        {

        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {

            foreach (var e in episoder)
            {
                // A missing result counts as false.
                if(e.Resultat?.ErPHVEllerTSB??false)
                {
                    e.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_002");
                }
                // A null urgency becomes 0 and gets no code.
                if(e.InnmåteHastegrad.GetValueOrDefault() == 1)
                {
                    e.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_003");
                }

                if(e.Kontakt?.Type == 7)
                {
                    e.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_004");
                }
                if (e.UtDatoTid.HasValue)
                {
                    // Months 1 to 6 add the code: a discharge in June adds it and one in July does
                    // not. An episode with no discharge time gets none.
                    if (e.UtDatoTid.Value.Month < 7)
                    {
                        e.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_005");
                    }
                }

                if (e.Kontakt?.Type == 6)
                {
                    e.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_006");
                }

                if(e.Enheter != null)
                {
                    // Unlike the mental health rule, this checks units of any type for the three
                    // addiction prefixes.
                    if(e.Enheter.Any(enhet=>enhet.OffisiellAvdelingskode != null && (enhet.OffisiellAvdelingskode.StartsWith("B99981") || enhet.OffisiellAvdelingskode.StartsWith("B99982") || enhet.OffisiellAvdelingskode.StartsWith("B99983"))))
                    {
                        e.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_007");
                    }
                }
              
            }


        }
    }
}

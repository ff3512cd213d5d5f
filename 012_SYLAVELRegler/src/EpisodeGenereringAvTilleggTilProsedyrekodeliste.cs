/*
 * Appends marker codes to each episode's DRG grouping procedure code list based on four
 * independent tests: the PHV/TSB flag, urgency 1, IndirekteAktivitet 13, and an out date in the
 * first half of the year. The list is only added to, never cleared or checked for existing
 * entries, so each run adds the codes again. An episode can get none, some or all four codes.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Regel for generering av tillegg til episodens prosedyrekodeliste
    /// </summary>
    public class EpisodeGenereringAvTilleggTilProsedyrekodeliste : RegelBase, IRegelOpphold
    {
        #region IRegelOpphold Members

        public Guid Id
        {
            get
            {
                return new Guid("9026CC84-4931-4743-B7AF-5331F0897103");
            }
        }

        public string Beskrivelse
        {
            get
            {
                return "Regel for generering av tillegg til episodens prosedyrekodeliste";
            }
        }

        public DateTime GyldigFraDato
        {
            get
            {
                return new DateTime(2017, 1, 1);
            }
        }

        public DateTime GyldigTilDato
        {
            get
            {
                return new DateTime(2020, 12, 31);
            }
        }

        #endregion

        #region Konstruktører

        public EpisodeGenereringAvTilleggTilProsedyrekodeliste() : base()
        {
        }

        public EpisodeGenereringAvTilleggTilProsedyrekodeliste(int sekvensnummer) : base(sekvensnummer)
        {
        }

        #endregion

        #region Member methods

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var episode in episoder)
            {
                // A missing Resultat counts as false through the null-coalescing default.
                if ((episode.Resultat?.ErPHVEllerTSB??false))
                {
                    episode.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_002");
                }

                // Episoden er å anse som hastegrad 1 (jfr. beskrivelsen av hastegrad). For DRG2016/2017 vil dette kunne benyttes for blant annet å
                // tildele Tilskudd til ressurskrevende behandlinger når ASIK 13 PHV, nødnummer, KIV el.l. benyttes.
                if (episode.InnmåteHastegrad == 1)
                {
                    episode.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_003");
                }

                // A missing contact makes the left side null, which never equals 13, so no code is
                // added.
                if (episode.Kontakt?.IndirekteAktivitet == 13)
                {
                    episode.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_004");
                }

                if (episode.UtDatoTid.HasValue)
                {
                    // Months 1 to 6 qualify: an out date in June adds the code and one in July
                    // does not. An open episode gets none.
                    if (episode.UtDatoTid.Value.Month < 7)
                    {
                        episode.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_005");
                    }
                }
            }
        }
        #endregion
    }
}

using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Denne klassen implementerer HDLD regel
    /// </summary>
    public class EpisodeGenereringAvTilleggTilProsedyrekodeliste_2023 : RegelBase, IRegelOpphold
    {
        public System.Guid Id => new System.Guid("87D4DE72-E933-4894-81B1-7C5DBB628440");

        public string Beskrivelse => "Regel for generering av tillegg til episodens prosedyrekodeliste";

        public System.DateTime GyldigFraDato => new System.DateTime(2023, 01, 01);

        public System.DateTime GyldigTilDato => new System.DateTime(2099, 12, 31);

        public EpisodeGenereringAvTilleggTilProsedyrekodeliste_2023()
        { }

        public EpisodeGenereringAvTilleggTilProsedyrekodeliste_2023(int sekvensnummer) : base(sekvensnummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // Exceptions are selected by an exact match on the exception type text, so any change
            // to that text in the configuration means SYLAVEL_008 is never added.
            IEnumerable<KodeUnntak> KodeUnntaksListe = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "Hovedtilstand som krever bitilstand i DRG");
            foreach (Episode episode in episoder)
            {
                // Relies on ErPHVEllerTSB having been set earlier; a missing Resultat is treated
                // as false.
                if (episode.Resultat?.ErPHVEllerTSB ?? false)
                {
                    episode.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_002");
                }
                // A null urgency counts as 0, so only an urgency of exactly 1 adds SYLAVEL_003.
                if (episode.InnmåteHastegrad.GetValueOrDefault() == 1)
                {
                    episode.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_003");
                }
                if (episode.Kontakt?.Type == 7)
                {
                    episode.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_004");
                }
                if (episode.Kontakt?.Type == 6)
                {
                    episode.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_006");
                }
                if (episode.Enheter != null)
                {
                    // Unlike the mental health rule, this check looks at units of any type.
                    if (episode.Enheter.Any(e => ((e.OffisiellAvdelingskode != null) &&
                                                 ((e.OffisiellAvdelingskode.StartsWith("B99981")) ||
                                                  (e.OffisiellAvdelingskode.StartsWith("B99982")) ||
                                                  (e.OffisiellAvdelingskode.StartsWith("B99983"))))))
                    {
                        episode.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_007");
                    }
                }
                // SYLAVEL_008 is added only when there is exactly one diagnosis entry and either of
                // its codes matches an exception; if a second diagnosis is present, no code is
                // added.
                if (episode.DRGGrupperingDiagnosekodeListe.Count > 0 && KodeUnntaksListe.Any(u => episode.DRGGrupperingDiagnosekodeListe[0].Kode1 == u.Kode || episode.DRGGrupperingDiagnosekodeListe[0].Kode2 == u.Kode) && episode.DRGGrupperingDiagnosekodeListe.Count == 1)
                {
                    episode.DRGGrupperingProsedyrekodeListe.Add("SYLAVEL_008");
                }
            }
        }
    }
}

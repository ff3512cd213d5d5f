using System;
using System.Collections.Generic;

using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Builds, for each episode, the ordered list of diagnosis code pairs used as input to DRG
    /// grouping, as ListeMedDiagnosekodeverdier makes it for stays. Replaced by the _2023 rule from
    /// 2023.
    /// </summary>
    public class EpisodeDRGGrupperingOppbyggingAvDiagnosekodeListe : RegelBase, IRegelOpphold
    {
        public Guid Id => new Guid("4FA95FBB-F8BE-4C86-92FF-D5DD4F0401EE");
        public string Beskrivelse => "Regel for oppbygging av DiagnosekodeListe for gruppering av Episoder";
        public DateTime GyldigFraDato => new DateTime(2014, 01, 01);
        public DateTime GyldigTilDato => new DateTime(2022, 12, 31);
        public EpisodeDRGGrupperingOppbyggingAvDiagnosekodeListe() { }
        public EpisodeDRGGrupperingOppbyggingAvDiagnosekodeListe(int sekvensNummer) : base(sekvensNummer) { }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            using (var diagnosekodeVerdi = new ListeMedDiagnosekodeverdier(konfigurasjon))
            {
                foreach (var episode in episoder)
                {
                    episode.DRGGrupperingDiagnosekodeListe = diagnosekodeVerdi.Generer(episode.Tilstander, false);
                }
            }
        }
    }
}

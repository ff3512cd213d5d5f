/*
 * Marks whether each episode's patient lived in Norway at the episode's start by looking up the
 * registered municipality in the configured municipality list. A municipality counts only if its
 * validity window covers the admission date, taken without time of day. Debitor codes 11 and 12
 * give false even when the municipality is found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public class EpisodeErPasientBosattINorge : RegelBase, IRegelOpphold
    {
        #region IRegelOpphold Members

        public Guid Id { get { return new Guid("9D4D815F-0FD8-429C-9726-ED52F6CA2CE3"); } }
        public string Beskrivelse { get { return "Regel for evaluering av om en pasient er bosatt i Norge på episodetidspunktet"; } }
        public DateTime GyldigFraDato { get { return new DateTime(2014, 1, 1); } }
        public DateTime GyldigTilDato { get { return new DateTime(2099, 12, 31); } }

        public EpisodeErPasientBosattINorge() { }

        public EpisodeErPasientBosattINorge(int sekvensNummer) : base(sekvensNummer)
        {
        }
        #endregion

        #region IRegelOpphold Members

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var episode in episoder)
            {
                //Finn episodens inndato.
                var episodensInndato = episode.InnDatoTid.Date;

                //Finn episodens folkeregistrerte kommune
                var kommune =
                    konfigurasjon.Brukerkonfigurasjon.KommuneListe.FirstOrDefault(
                        p => p.Nummer == episode.FolkeregistrertKommune && p.GyldigFraDato <= episodensInndato && p.GyldigTilDato >= episodensInndato);

                // No match means not resident, whether the number is unknown or the municipality
                // is not valid on the admission date. For example, a number whose window ends the
                // day before admission gives false.
                if (kommune == null)
                {
                    episode.Resultat.ErPasientBosattINorge = false;
                }
                else if (episode.Debitor == 11  // "PHV-FV - OPPTRAPPINGSPLASSER UTE AV REGIONEN"
                    || episode.Debitor == 12 // "TSB-FV - OPPTRAPPINGSPLASSER UTE AV REGIONEN"
                    )
                {
                    episode.Resultat.ErPasientBosattINorge = false;
                }
                else
                {
                    // Reached only when the municipality is found and the debitor is neither 11
                    // nor 12.
                    episode.Resultat.ErPasientBosattINorge = true;
                }
            }
        }
        #endregion
    }
}

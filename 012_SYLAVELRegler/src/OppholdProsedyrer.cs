/*
 * Rebuilds each stay's procedure list from its episodes, keeping only episodes whose result is
 * marked valid for describing the stay. Each kept procedure is copied into a new Prosedyre that
 * records its source episode in OpphavEpisode. Later rules that read opphold.Prosedyrer, such as
 * the organ donation bonus, therefore see only these procedures.
 */
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Utleder hvilke prosedyrer som beskriver et Opphold.
    /// </summary>
    public class OppholdProsedyrer : RegelBase, IRegelOpphold
    {
        public OppholdProsedyrer()
        {
        }

        public OppholdProsedyrer(int sekvensNummer)
            : base(sekvensNummer)
        {
        }

        #region IRegelOpphold Members

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon,
                          ILogger logger)
        {
            // resetter prosedyrestrukturen før utledning
            foreach (var opphold in oppholdsListe)
            {
                // Assigning a fresh list, rather than adding to the old one, keeps a rerun from
                // duplicating procedures. It also leaves an empty, non-null list for a stay with
                // no valid episodes.
                opphold.Prosedyrer = new List<Prosedyre>();

                foreach (var episode in
                    opphold.Episoder.Where(p => p.Resultat.ErGyldigForOppholdsbeskrivelse))
                {
                    foreach (var prosedyre in episode.Prosedyrer)
                    {
                        // Order follows opphold.Episoder, then each episode's Prosedyrer;
                        // ProsedyreNr and Koder are taken over unchanged.
                        opphold.Prosedyrer.Add(new Prosedyre
                                                   {
                                                       OpphavEpisode = episode,
                                                       ProsedyreNr = prosedyre.ProsedyreNr,
                                                       Koder = prosedyre.Koder
                                                   });
                    }
                }
            }
        }

        #endregion

        #region IRegel Members

        public System.Guid Id
        {
            get { return new System.Guid("965EBC9E-694B-4D1A-8D6D-09C0BA621802"); }
        }

        public string Beskrivelse
        {
            get { return "Regel for hvilke Prosedyrer som beskriver et Opphold"; }
        }

        public System.DateTime GyldigFraDato
        {
            get { return new System.DateTime(2014, 1, 1); }
        }

        public System.DateTime GyldigTilDato
        {
            get { return new System.DateTime(2099, 12, 31); }
        }

        #endregion
    }
}

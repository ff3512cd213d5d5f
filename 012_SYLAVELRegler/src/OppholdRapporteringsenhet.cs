/*
 * Copies the reporting unit of each stay's main episode onto the stay, overwriting whatever value
 * the stay held before.
 */
using System.Collections.Generic;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Tilknytter enhetsinformasjon til opphold.
    /// </summary>
    public class OppholdRapporteringsenhet : RegelBase, IRegelOpphold
    {
        public OppholdRapporteringsenhet()
        {
        }

        public OppholdRapporteringsenhet(int sekvensNummer)
            : base(sekvensNummer)
        {
        }

        #region IRegelOpphold Members

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon,
                          ILogger logger)
        {
            foreach (var opphold in oppholdsListe)
            {
                // Hovedepisode is read for every stay, so it must be assigned on each stay before
                // this rule runs. There is no filtering or fallback here.
                opphold.Rapporteringsenhet = opphold.Hovedepisode.Rapporteringsenhet;
            }
        }

        #endregion

        #region IRegel Members

        public System.Guid Id
        {
            // Built from a constant literal, so every call returns an equal Guid that identifies
            // this rule.
            get { return new System.Guid("4986FC40-3540-4B0C-BBAC-763983FEFF22"); }
        }

        public string Beskrivelse
        {
            get { return "Regel for tilknytning av enhetsinformasjon til opphold"; }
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

/*
 * Gives each stay the configured deduction for ritual circumcision when any code of any of its
 * procedures equals the RituellOmskjæring constant. Otherwise the deduction is zero.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    public class OppholdPoengfradragRituellOmskjæring : RegelBase, IRegelOpphold
    {
        #region Implementation of IRegel

        /// <summary>
        /// Compared by exact, case-sensitive string equality with each procedure code's Verdi.
        /// </summary>
        private const string RituellOmskjæring = "KGV20";

        public Guid Id { get { return new Guid("D6EE847F-D9E9-41AD-B06C-519443B05670"); } }
        public string Beskrivelse { get { return "Regel for poengfradrag for rituell omskjæring"; } }
        public DateTime GyldigFraDato { get { return new DateTime(2015, 1, 1); } }
        public DateTime GyldigTilDato { get { return new DateTime(2099, 12, 31); } }

        public OppholdPoengfradragRituellOmskjæring()
        {
        }

        public OppholdPoengfradragRituellOmskjæring(int sekvensNummer) : base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var opphold in oppholdsListe)
            {
                // Reset first, so a stay with no procedures or no matching code ends at 0 rather
                // than keeping a value from an earlier run.
                opphold.Poeng.PoengfradragRituellOmskjæring = 0;
                if (opphold.Prosedyrer == null)
                    continue;
                if (opphold.Prosedyrer.SelectMany(p => p.Koder.Select(q => q.Verdi)).Any(p => p == RituellOmskjæring))
                    opphold.Poeng.PoengfradragRituellOmskjæring = konfigurasjon.Brukerkonfigurasjon.Parametere.RituellOmskjæring_Poengfradrag;
            }
        }
        #endregion
    }
}

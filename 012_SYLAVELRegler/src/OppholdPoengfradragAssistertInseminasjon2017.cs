/*
 * Sets a negative point deduction that cancels a stay's DRG base points when the stay was grouped
 * to DRG 813R, carries takst B53 and has procedure code LCGX20. Every stay is reset to 0 first, so
 * a stay that fails any test ends with no deduction. The rule reads DRGBeregningResultat and
 * Poeng.DRGBasispoeng, so DRG grouping and base point calculation must run before it.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Regel for poengfradrag ved pasientbetaling for assistert inseminasjon
    /// </summary>
    public class OppholdPoengfradragAssistertInseminasjon2017 : RegelBase, IRegelOpphold
    {
        #region Konstanter

        /// <summary>
        /// All three codes are compared with exact, case-sensitive equality.
        /// </summary>
        private const string AssistertBefruktningKode = "813R";
        private const string TakstKode = "B53";
        private const string Prosedyrekode = "LCGX20";
        #endregion

        #region IRegelOpphold Members
        public Guid Id
        {
            get
            {
                return new Guid("484B874D-DBE0-4F00-B92A-0C1B260EA4BC");
            }
        }

        public string Beskrivelse
        {
            get
            {
                return "Regel for poengfradrag ved pasientbetaling for assistert inseminasjon";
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
                return new DateTime(2099, 12, 31);
            }
        }
        #endregion

        #region Konstruktører

        public OppholdPoengfradragAssistertInseminasjon2017() : base()
        {
        }

        public OppholdPoengfradragAssistertInseminasjon2017(int sekvensNummer) : base(sekvensNummer)
        {
        }

        #endregion

        #region Member methods

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (Opphold opphold in oppholdsListe)
            {
                opphold.Poeng.PoengfradragAssistertInseminasjon = 0.0M;
                // Stays without a grouping result keep the zero deduction.
                if (opphold.DRGBeregningResultat != null && opphold.DRGBeregningResultat.DRG.DRGKode == AssistertBefruktningKode)
                {
                    if (opphold.Takster.Any(p => p.Takstnummer == TakstKode))
                    {
                        // Any code in any procedure is enough; its position does not matter.
                        if (opphold.Prosedyrer.Any(p => p.Koder.Any(k => k.Verdi == Prosedyrekode)))
                        {
                            // Example: DRGBasispoeng of 0.75 gives -0.75, so the two sum to zero.
                            opphold.Poeng.PoengfradragAssistertInseminasjon = 0.0M - opphold.Poeng.DRGBasispoeng;
                        }
                    }
                }
            }
        }
        #endregion
    }
}

/*
 * Sets ABF points on special services from 2020 onwards: each service is reset to 0, and a service
 * flagged as counting within its period gets its STG's base points. It relies on the counting flag
 * and the STG already being set on each service when it runs.
 */
using System;
using System.Collections.Generic;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Logg;

namespace SYLAVEL.Regler
{
    public class SærtjenesteABFPoeng_2020 : RegelBase, IRegelSærtjeneste
    {
        #region IRegelSærtjeneste Members

        public Guid Id
        {
            get
            {
                return new Guid("41E0E247-29D4-4F29-95E3-AE3DE896BD84");
            }
        }

        public string Beskrivelse
        {
            get
            {
                return "Regel for beregning av ABF-poeng for Særtjenester";
            }
        }

        public DateTime GyldigFraDato
        {
            get
            {
                return new DateTime(2020, 1, 1);
            }
        }

        public DateTime GyldigTilDato
        {
            // Valgt en dato lengst frem i tid.

            get
            {
                return new DateTime(2099, 12, 31);
            }
        }

        public SærtjenesteABFPoeng_2020() : base() { }
        public SærtjenesteABFPoeng_2020(int sekvensnummer) : base(sekvensnummer) { }

        #endregion IRegelSærtjeneste Members

        #region IRegelSærtjeneste Members

        public void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenester, List<Opphold> opphold, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach(Særtjeneste særtjeneste in særtjenester)
            {

                // The reset comes first so that services which are not counting end with 0.
                særtjeneste.ABFPoeng = 0;

                if (særtjeneste.ErTellendeSærtjenesteInnenPeriode)
                {
                    // Example: for two services with base points 325 and 980 where only the second
                    // is counting, the first ends with 0 and the second with 980.
                    særtjeneste.ABFPoeng = særtjeneste.STG.STGBasispoeng;
                }
            }
        }
        #endregion IRegelSærtjeneste Members
    }
}

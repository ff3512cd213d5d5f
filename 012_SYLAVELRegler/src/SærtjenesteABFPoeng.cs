/*
 * Sets each special service's ABF points to its STG basis points when it is flagged as counting
 * within its period, and to 0 otherwise.
 */
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Logg;
using System;
using System.Collections.Generic;
using SYLAVEL.Regler;
namespace SYLAVEL.Regler {
    public class SærtjenesteABFPoeng : RegelBase, IRegelSærtjeneste
    {
        public Guid Id
        {
            get { return new Guid("B7B678C2-95C2-4612-9BCA-5C15E8EE0056"); }
        }

        public string Beskrivelse
        {
            get { return "Regel for beregning av ABF-poeng for Særtjenester"; }
        }

        public DateTime GyldigFraDato
        {
            get { return new DateTime(2014, 01, 01); }
        }

        public DateTime GyldigTilDato
        {
            get { return new DateTime(2019, 12, 31); }
        }

        #region Constructors

        public SærtjenesteABFPoeng()
        {
        }
        public SærtjenesteABFPoeng(int sekvensnummer)
            : base(sekvensnummer)
        { }

        #endregion Constructors

        public void Utfør(List<Episode> episoder, List<Model.Særtjeneste> særtjenester, List<Opphold> opphold, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (Model.Særtjeneste særtjeneste in særtjenester)
            {
                // Every service is reset to 0 first, so only those flagged by
                // SærtjenesteErTellendeSærtjenesteInnenPeriode end with nonzero points. The basis
                // points come from the STG record that SærtjenesteEgenskapstilordning put on the
                // service.
                særtjeneste.ABFPoeng = 0;

                if (særtjeneste.ErTellendeSærtjenesteInnenPeriode)
                {
                    særtjeneste.ABFPoeng = særtjeneste.STG.STGBasispoeng;
                }
            }
        }
    }
}

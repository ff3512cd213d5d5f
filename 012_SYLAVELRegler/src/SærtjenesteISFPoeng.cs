/*
 * Gives a special service ISF points equal to its ABF points when three conditions hold: the
 * patient lives in Norway, the service counts within its period, and the period end date falls
 * inside the configured ISF window. Otherwise ISF points are 0 and the ISF flag is false.
 */
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Logg;
using System;
using System.Collections.Generic;
using SYLAVEL.Regler;
namespace SYLAVEL.Regler {
    public class SærtjenesteISFPoeng : RegelBase, IRegelSærtjeneste
    {
        public Guid Id
        {
            get { return new Guid("819FE12B-4A9F-437B-BFFE-266FF1676401"); }
        }

        public string Beskrivelse
        {
            get { return "Regel for beregning av ISF-poeng for Særtjenester"; }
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

        public SærtjenesteISFPoeng()
        {
        }
        public SærtjenesteISFPoeng(int sekvensnummer)
            : base(sekvensnummer)
        { }

        #endregion Constructors

        public void Utfør(List<Episode> episoder, List<Model.Særtjeneste> særtjenester, List<Opphold> opphold, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (Model.Særtjeneste særtjeneste in særtjenester)
            {
                særtjeneste.ErTellendeISFSærtjeneste = false;
                særtjeneste.ISFPoeng = 0;

                // Kun tellende for pasienter som bor i Norge
                if (særtjeneste.ErPasientBosattINorge && særtjeneste.ErTellendeSærtjenesteInnenPeriode)
                {
                    // The window check is inclusive and compares dates only. With a window of
                    // 01.01.2018–31.12.2018, a period ending 31.12.2018 counts and one ending
                    // 01.01.2019 does not.
                    if (særtjeneste.PeriodeTilDato.Date < konfigurasjon.Brukerkonfigurasjon.Parametere.GyldigPeriodeForISFFraDato.Date)
                    {
                        continue;
                    }
                    if (særtjeneste.PeriodeTilDato.Date > konfigurasjon.Brukerkonfigurasjon.Parametere.GyldigPeriodeForISFTilDato.Date)
                    {
                        continue;
                    }

                    særtjeneste.ErTellendeISFSærtjeneste = true;
                    // ISF points copy ABFPoeng, so they depend on SærtjenesteABFPoeng having set
                    // it on the same services.
                    særtjeneste.ISFPoeng = særtjeneste.ABFPoeng;
                }
            }
        }
    }
}

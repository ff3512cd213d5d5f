namespace SYLAVEL.Regler
{
    using System;
    using System.Collections.Generic;

    using SYLAVEL.Logg;
    using SYLAVEL.Model;

    /// <summary>
    /// Sets ISF points for special services that meet the settlement conditions, otherwise resets
    /// them to zero.
    /// </summary>
    public class SærtjenesteISFPoeng_2025 : RegelBase, IRegelSærtjeneste
    {
        public Guid Id => new Guid("A2C5F94C-A932-4955-871B-392AAD32F18A");
        public string Beskrivelse => "Regel for beregning av ISF-poeng for Særtjenester";

        public DateTime GyldigFraDato => new DateTime(2025, 1, 1);
        public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

        public SærtjenesteISFPoeng_2025() : base() { }
        public SærtjenesteISFPoeng_2025(int sekvensnummer) : base(sekvensnummer) { }

        public void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenester, List<Opphold> opphold, Model.Konfigurasjon.Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var særtjeneste in særtjenester)
            {
                // Reset first so services that fail any condition, including those skipped by
                // continue, end uncounted with 0 points.
                særtjeneste.ErTellendeISFSærtjeneste = false;
                særtjeneste.ISFPoeng = 0;

                // Oppgjørsvilkår: KUN innbyggere i Norge
                // - tellende særtjenester innenfor periode
                // - kun gyldige enheter for ISF
                if (særtjeneste.ErPasientBosattINorge && særtjeneste.ErTellendeSærtjenesteInnenPeriode && særtjeneste.ErGyldigEnhetForISF)
                {
                    // Ikke ISF-tellende dersom perioden slutter før periode for oppgjør
                    if (særtjeneste.PeriodeTilDato.Date < konfigurasjon.Brukerkonfigurasjon.Parametere.GyldigPeriodeForISFFraDato.Date)
                    {
                        continue;
                    }

                    // Ikke ISF-tellende dersom perioden slutter etter periode for oppgjør
                    if (særtjeneste.PeriodeTilDato.Date > konfigurasjon.Brukerkonfigurasjon.Parametere.GyldigPeriodeForISFTilDato.Date)
                    {
                        continue;
                    }

                    // Alt er ok, marker som ISF-tellende og tilordne poengsum
                    særtjeneste.ErTellendeISFSærtjeneste = true;
                    // ISF points copy the ABF points, so the ABF points must be computed before
                    // this rule runs.
                    særtjeneste.ISFPoeng = særtjeneste.ABFPoeng;
                }
            }
        }
    }
}

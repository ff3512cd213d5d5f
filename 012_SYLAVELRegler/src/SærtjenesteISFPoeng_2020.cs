/*
 * Decides for each særtjeneste whether it counts for ISF and sets its ISF points. Every
 * særtjeneste is first reset to not counting with zero points. Only those that pass all checks get
 * ISFPoeng copied from ABFPoeng.
 */
using System;
using System.Collections.Generic;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public class SærtjenesteISFPoeng_2020 : RegelBase, IRegelSærtjeneste
    {
		public Guid Id => new Guid("F3EFA1A7-E64D-4E61-A3C6-F0EB442744A6");

        public string Beskrivelse => "Regel for beregning av ISF-poeng for Særtjenester";

        public DateTime GyldigFraDato => new DateTime(2020, 01, 01);

        public DateTime GyldigTilDato => new DateTime(2024, 12, 31);

        public SærtjenesteISFPoeng_2020()
        {
        }

        public SærtjenesteISFPoeng_2020(int sekvensnummer) : base(sekvensnummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenester, List<Opphold> opphold, Konfigurasjon konfigurasjon, ILogger logger)
        {
			foreach (var r in særtjenester)
			{
				//Ikke ISF sin ansvarsperiode
				r.ErTellendeISFSærtjeneste = false;
				r.ISFPoeng = 0;

				// The checks run in order, and any failure leaves the reset values. They are
				// ErPasientBosattINorge, ErTellendeSærtjenesteInnenPeriode, and then
				// PeriodeTilDato within the ISF range.
				if (!r.ErPasientBosattINorge)
				{
					continue;
				}

				if (!r.ErTellendeSærtjenesteInnenPeriode)
				{
					continue;
				}

				//Utenfor ISF sin ansvarsperiode
				if (r.PeriodeTilDato.Date < konfigurasjon.Brukerkonfigurasjon.Parametere.GyldigPeriodeForISFFraDato.Date)
				{
					continue;
				}
				// Both bounds compare dates only and are inclusive, so a period ending exactly on
				// GyldigPeriodeForISFTilDato still counts.
				if (r.PeriodeTilDato.Date > konfigurasjon.Brukerkonfigurasjon.Parametere.GyldigPeriodeForISFTilDato.Date)
				{
					continue;
				}
				
				//Særtjenesten er innenfor ISF sin ansvarsperiode 
				r.ErTellendeISFSærtjeneste = true;
				r.ISFPoeng = r.ABFPoeng;
				
			}
		}
	}
}

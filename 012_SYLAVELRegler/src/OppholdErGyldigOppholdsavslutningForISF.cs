/*
 * Decides for each stay whether its ending qualifies for ISF points, and writes
 * Poeng.ErGyldigOppholdsavslutningForISF. Destination (TilSted) checks come first and skip the
 * rest with continue. After that, the discharge date must exist and fall within the configured ISF
 * period, and the care level must not be the inpatient radiotherapy level. Which destination codes
 * are rejected depends on ErPHVEllerTSB, so that flag must already be set, as
 * OppholdErPsykiskHelsevernEllerRusmiddelavhengig does.
 */
using System;
using System.Collections.Generic;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Logg;

namespace SYLAVEL.Regler
{
	public class OppholdErGyldigOppholdsavslutningForISF: RegelBase, IRegelOpphold
	{
		public Guid Id => new Guid("6033BFAE-CBA5-4D54-A91A-847BB8E0262E");
		public string Beskrivelse => "Regel om gyldig oppholdsavslutning for ISF-poeng";
		public DateTime GyldigFraDato => new DateTime(2014, 1, 1);
		public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

        public OppholdErGyldigOppholdsavslutningForISF()
        {
        }

		public OppholdErGyldigOppholdsavslutningForISF(int sekvensNummer) : base(sekvensNummer)
		{
		}
		public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
		{
			foreach (var opphold in oppholdsListe)
			{
                // Outside psychiatric care/TSB, a missing destination or code 7 or 10 rejects the
                // stay.
                if (!opphold.ErPHVEllerTSB && (!opphold.TilSted.HasValue || opphold.TilSted.Value == 7 || opphold.TilSted.Value == 10))
                {
                    opphold.Poeng.ErGyldigOppholdsavslutningForISF = false;
                    continue;
                }

                // Within psychiatric care/TSB, a missing destination or code 8 or 10 rejects the
                // stay; code 7 passes here.
                if (opphold.ErPHVEllerTSB && (!opphold.TilSted.HasValue || opphold.TilSted.Value == 8 || opphold.TilSted.Value == 10))
                {
                    opphold.Poeng.ErGyldigOppholdsavslutningForISF = false;
                    continue;
                }

                // A stay with no discharge time cannot be placed in the period and is rejected.
                if (!opphold.UtDatoTid.HasValue)
                {
                    opphold.Poeng.ErGyldigOppholdsavslutningForISF = false;
                }
				else if (opphold.UtDatoTid.Value.Date > konfigurasjon.Brukerkonfigurasjon.Parametere.GyldigPeriodeForISFTilDato.Date)
                {
                    // Both bounds compare whole dates, so they are inclusive: a discharge at 23:59
                    // on the last day of the period still passes.
                    opphold.Poeng.ErGyldigOppholdsavslutningForISF = false;
                }
				else if (opphold.UtDatoTid.Value.Date < konfigurasjon.Brukerkonfigurasjon.Parametere.GyldigPeriodeForISFFraDato.Date)
				{
					opphold.Poeng.ErGyldigOppholdsavslutningForISF = false;
				}
                else if (opphold.Omsorgsnivå == Konstanter.OmsorgsnivåStråleterapiForInnlagte)
                {
                    opphold.Poeng.ErGyldigOppholdsavslutningForISF = false;
                }
                else
                {
                    opphold.Poeng.ErGyldigOppholdsavslutningForISF = true;
                }
			}
		}
	}
}

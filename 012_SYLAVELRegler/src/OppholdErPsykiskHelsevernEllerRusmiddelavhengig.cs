/*
 * Copies each stay's psychiatric care/TSB flag from its main episode result.
 * OppholdErGyldigOppholdsavslutningForISF reads this flag to choose which destination codes to
 * reject.
 */
using System;
using System.Collections.Generic;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Logg;

namespace SYLAVEL.Regler
{
	public class OppholdErPsykiskHelsevernEllerRusmiddelavhengig : RegelBase, IRegelOpphold
	{
		public Guid Id => new Guid("24081E08-28CD-401A-A4EF-04FBD672DC64");

		public string Beskrivelse => "Regel for evaluering av oppholdets tilhørighet til psykisk helsevern eller TSB";

		public DateTime GyldigFraDato => new DateTime(2014, 1, 1);

		public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

		public OppholdErPsykiskHelsevernEllerRusmiddelavhengig()
		{
		}

		public OppholdErPsykiskHelsevernEllerRusmiddelavhengig(int sekvensNummer) : base(sekvensNummer)
		{
		}

		public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
		{
			foreach (var opphold in oppholdsListe)
			{
				// As with the other copying rules, every stay needs a non-null Hovedepisode with a
				// result, or this line throws.
				opphold.ErPHVEllerTSB = opphold.Hovedepisode.Resultat.ErPHVEllerTSB;
			}
		}
	}
}

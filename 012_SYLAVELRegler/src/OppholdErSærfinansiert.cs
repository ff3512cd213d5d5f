/*
 * Copies the special-financing flag from each stay's main episode result onto the stay, one stay
 * at a time.
 */
using System;
using System.Collections.Generic;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Logg;

namespace SYLAVEL.Regler
{
	public class OppholdErSærfinansiert : RegelBase, IRegelOpphold
	{
		public Guid Id => new Guid("63B4E06D-341E-4D82-9E0C-9C2985258093");
		public string Beskrivelse => "Regel for å evaluere om oppholdet er forutsatt finansiert på en særskilt måte";

		public DateTime GyldigFraDato => new DateTime(2014, 1, 1);

		public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

		public OppholdErSærfinansiert()
		{
		}

		public OppholdErSærfinansiert(int sekvensNummer) : base(sekvensNummer)
		{
		}

		public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
		{
			foreach (var opphold in oppholdsListe)
			{
				// Throws NullReferenceException if a stay has no Hovedepisode; stays earlier in
				// the list have already been updated by then.
				opphold.ErSærfinansiert = opphold.Hovedepisode.Resultat.ErSærfinansiert;
			}
		}
	}
}

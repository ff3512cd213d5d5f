/*
 * Sets each stay's first discharge-ready time to the earliest such time among its episodes, or to
 * null when none has one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Logg;

namespace SYLAVEL.Regler
{
	public class OppholdFørsteUtskrivningsklartidspunkt: RegelBase, IRegelOpphold
	{
		public Guid Id => new Guid("047D3B75-AE53-4976-A077-7C1AF0BA90F6");
		public string Beskrivelse => "Regel for evaluering av første utskrivningsklartidspunkt innen opphold";

		public DateTime GyldigFraDato => new DateTime(2014, 1, 1);

		public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

		public OppholdFørsteUtskrivningsklartidspunkt()
		{
		}

		public OppholdFørsteUtskrivningsklartidspunkt(int sekvensNummer) : base(sekvensNummer)
		{
		}

		public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
		{
			foreach (var opphold in oppholdsListe)
			{
				// Also true for a stay with no episodes, which therefore gets null instead of an
				// exception from First.
				if (opphold.Episoder.All(p => !p.Resultat.FørsteUtskrivningsklartidspunkt.HasValue))
				{
					opphold.FørsteUtskrivningsklartidspunkt = null;
				}
				else
				{
					// Example: episodes with 14:00, none and 09:30 on the same day give 09:30. On
					// a tie the value is the same whichever episode comes first.
					opphold.FørsteUtskrivningsklartidspunkt = opphold.Episoder
						.Where(p => p.Resultat.FørsteUtskrivningsklartidspunkt.HasValue)
						.OrderBy(p => p.Resultat.FørsteUtskrivningsklartidspunkt).First().Resultat.FørsteUtskrivningsklartidspunkt;
				}
			}
		}
	}
}

using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System.Collections.Generic;

namespace SYLAVEL.Regler
{
	/// <summary>
	/// Interface for regler som arbeider på Opphold nivå
	/// </summary>
	public interface IRegelOpphold : IRegel
	{
		/// <summary>
		/// Gets every episode and stay in the run and may change them in place.
		/// </summary>
		void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger);
	}
}

/*
 * Picks the first and last counting episodes of each stay from the episodes whose result is valid
 * for the stay description. Both orderings end with EpisodeId, so ties are broken the same way on
 * every run. With a single counting episode, both properties point to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Logg;

namespace SYLAVEL.Regler
{
	public class OppholdFørsteOgSisteTellendeEpisode: RegelBase, IRegelOpphold
	{
		public Guid Id => new Guid("51CCFB59-67C8-4220-9A11-4FCB2FE1BBC4");

		public string Beskrivelse => "Regel for å avgjøre hva som er første og siste tellende episode innen et opphold";

		public DateTime GyldigFraDato => new DateTime(2014, 1, 1);

		public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

		public OppholdFørsteOgSisteTellendeEpisode()
		{
		}

		public OppholdFørsteOgSisteTellendeEpisode(int sekvensNummer) : base(sekvensNummer)
		{
		}

		public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
		{
			foreach (var opphold in oppholdsListe)
			{
				// First below throws InvalidOperationException if a stay has no counting episode.
				var tellendeEpisoder = opphold.Episoder.Where(p => p.Resultat.ErGyldigForOppholdsbeskrivelse).ToList();

				// Earliest admission wins, then earliest discharge. Example: A 08:00–12:00 and B
				// 08:00–10:00 give B as first and A as last.
				opphold.FørsteTellendeEpisode = tellendeEpisoder.OrderBy(p => p.InnDatoTid).ThenBy(p => p.UtDatoTid).ThenBy(p => p.Resultat.Spesialisering).ThenBy(p => p.EpisodeId).First();

				// Latest discharge wins; on an equal discharge the earlier admission is chosen,
				// then lower specialisation and EpisodeId.
				opphold.SisteTellendeEpisode = tellendeEpisoder.OrderByDescending(p => p.UtDatoTid).ThenBy(p => p.InnDatoTid).ThenBy(p => p.Resultat.Spesialisering).ThenBy(p => p.EpisodeId).First();
			}
		}
	}
}

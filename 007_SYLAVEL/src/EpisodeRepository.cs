/*
 * Reads episodes and their related data from the database through the context of the base class
 * and prepares them for a run. It also writes results back, either through ADO savers or through
 * Entity Framework in batches. LastEpisoder returns detached episodes, and the ADO methods take
 * those episodes and the results made from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Ado;
using SYLAVEL.DataAksess;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using System.Data.Entity;

namespace SYLAVEL
{
	public class EpisodeRepository : DatabaseRepositoryBase
	{
		public EpisodeRepository(int tidsavbruddForLesingFraDatabasen) : base(tidsavbruddForLesingFraDatabasen)
		{

		}

		public List<Episode> LastEpisoder()
		{
			try
			{
				// AsNoTracking is used, so changes made to these episodes later are not tracked by
				// this context.
				var episodeListe = Context.Episode
					.AsNoTracking()
					.Include(p => p.Pasient)
					.Include(p => p.Tilstander.Select(q => q.Koder))
					.Include(p => p.Prosedyrer.Select(q => q.Koder))
					.Include(p => p.Avdelingsopphold)
					.Include(p => p.Kontakt.Takster)
					.Include(p => p.Kontakt.Helsepersoner)
					.Include(p => p.Enheter)
					.Include(p => p.Tidspunkter)
					.Include(p => p.Rapporteringsenhet)
					.ToList();

				// Each episode gets an empty result keyed by its Id, and every condition starts as
				// not the main one, so nothing stored earlier carries into the run.
				foreach (var item in episodeListe)
				{
					item.Resultat = new EpisodeResultat(item.Id);
					foreach (var tilstand in item.Tilstander)
					{
						tilstand.ErHovedtilstand = false;
					}
				}

				return episodeListe;
			}
			catch (Exception ex)
			{
				var feilmelding = $"Kunne ikke laste episoder fra databasen. { ex.Message }";
				var exception = new Exception(feilmelding);
				_logger.Error("Kunne ikke laste episoder fra databasen. ", exception);
				// Rethrows the original exception; the one built above is only passed to the log.
				throw;
			}
		}

		public List<EpisodeResultat> LastEpisodeResultat()
		{
			return Context.EpisodeResultat.ToList();
		}

		public void LagreEpisodeResultatMedAdo(IList<EpisodeResultat> resultater, Logger logger, bool lagreDRGGrupperingStreng)
		{
			var drgBeregningAdo = new DrgBeregningAdo(logger);
			drgBeregningAdo.Lagre(resultater, lagreDRGGrupperingStreng);
			var episodeResultatAdo = new EpisodeResultatAdo(logger);
			episodeResultatAdo.Lagre(resultater);
		}

		public void OppdaterTilstandMedAdo(IList<Episode> episodeListe, Logger logger)
		{
			var tilstandAdo = new EpisodeTilstandAdo(logger);
			tilstandAdo.Lagre(episodeListe);
		}

		public void LagreEpisodeResultatMedEf(List<EpisodeResultat> resultater)
		{
			Context.Configuration.AutoDetectChangesEnabled = false;
			Context.Configuration.ValidateOnSaveEnabled = false;

			int count = 0;
			foreach (var resultat in resultater)
			{
				Context.EpisodeResultat.Add(resultat);
				// count++ compares before it increments, so a save happens after LagrePerRad + 1
				// adds; with LagrePerRad 2, the third add saves.
				if (count++ >= LagrePerRad)
				{
					Context.SaveChanges();
					count = 0;
					// A new context keeps the change tracker small, and since its settings belong
					// to each context, they are set again.
					Context = new SylavelContext();
					Context.Configuration.AutoDetectChangesEnabled = false;
					Context.Configuration.ValidateOnSaveEnabled = false;
				}
			}
			Context.SaveChanges();
		}
	}
}

/*
 * Reads episodes and episode results through the Entity Framework context inherited from
 * DatabaseRepositoryBase, and writes results either through the Ado classes or in batches through
 * EF. LagreEpisodeResultatMedEf replaces the shared Context as it goes, so later calls on the same
 * instance use the last context it created.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using SYLAVEL.DataAksess;
using SYLAVEL.Model;
using System.Linq;
using SYLAVEL.Støtteklient.Ado;
using SYLAVEL.Logg;


namespace SYLAVEL.Støtteklient
{
    public class EpisodeRepository : DatabaseRepositoryBase
    {
        public EpisodeRepository(int tidsavbruddForLesingFraDatabasen)
            : base(tidsavbruddForLesingFraDatabasen)
        { }

        public List<Episode> LastEpisoder()
        {
            try
            {
                // AsNoTracking loads episodes and related data without registering them in the
                // context, so the changes made below are not written back by a later SaveChanges
                // on this context.
                var resultat = Context.Episode.AsNoTracking()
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

                foreach (var episode in resultat)
                {
                    // Each episode gets a new, empty result keyed by its own Id, and every
                    // condition has ErHovedtilstand cleared, whatever the database held.
                    episode.Resultat = new EpisodeResultat(episode.Id);
                    foreach (var tilstand in episode.Tilstander)
                    {
                        tilstand.ErHovedtilstand = false;
                    }
                }

                return resultat;
            }
            catch (Exception e)
            {
                var exception = new Exception($"Kunne ikke laste episoder fra databasen. {e.Message}");
                _logger.Error("Kunne ikke laste episoder fra databasen. ", exception);
                // throw; rethrows the original exception with its stack trace, and the wrapped
                // exception only carries the combined message to the logger.
                throw;
            }
        }

        public List<EpisodeResultat> LastEpisodeResultat()
        {
            return Context.EpisodeResultat.ToList();
        }

        /// <summary>
        /// DRG calculation rows are written before episode results, both with the caller's logger;
        /// lagreDRGGrupperingStreng reaches only the first writer.
        /// </summary>
        public void LagreEpisodeResultatMedAdo(IList<EpisodeResultat> resultater, Logger logger, bool lagreDRGGrupperingStreng) 
        {
            var drgBeregningVersjon3Ado = new DrgBeregningAdo(logger);
            drgBeregningVersjon3Ado.Lagre(resultater, lagreDRGGrupperingStreng);

            var episodeResultatAdo = new EpisodeResultatAdo(logger);
            episodeResultatAdo.Lagre(resultater);
        }

        public void OppdaterTilstandMedAdo(IList<Episode> episodeListe, Logger logger)
        {
            var episodeTilstandAdo = new EpisodeTilstandAdo(logger);
            episodeTilstandAdo.Lagre(episodeListe);
        }

        public void LagreEpisodeResultatMedEf(List<EpisodeResultat> resultater)
        {
            // Change detection and validation are switched off so each Add stays cheap; a new
            // context starts with both on, so they are set again after each swap.
            Context.Configuration.AutoDetectChangesEnabled = false;
            Context.Configuration.ValidateOnSaveEnabled = false;
            var insertCount = 0;

            foreach (var resultat in resultater)
            {
                Context.EpisodeResultat.Add(resultat);
                // The post-increment compares the count before adding one, so a batch holds
                // LagrePerRad + 1 rows. With LagrePerRad 2, saves happen after rows 3, 6, 9 and so
                // on, and the final SaveChanges writes the remainder, which is nothing for an
                // empty list.
                if (insertCount++ >= LagrePerRad)
                {
                    Context.SaveChanges();
                    insertCount = 0;
                    // A new context drops the entities already saved, so the change tracker does
                    // not grow across batches.
                    Context = new SylavelContext();
                    Context.Configuration.AutoDetectChangesEnabled = false;
                    Context.Configuration.ValidateOnSaveEnabled = false;
                }
            }
            Context.SaveChanges();
        }
    }
}

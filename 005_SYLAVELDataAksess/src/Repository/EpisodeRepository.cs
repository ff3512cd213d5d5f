/*
 * Loads episodes from the database through EF Core and writes episode results, output date-times
 * and conditions through ADO writer classes. LastEpisoder reads the full Episode set untracked,
 * together with patient, conditions, procedures, stays, contact, units, time points and reporting
 * unit. It then resets some fields on each episode before returning the list. The static save
 * methods take a logger argument and create one ADO writer per table. Context and _logger come
 * from DatabaseRepositoryBase.
 */
using Microsoft.EntityFrameworkCore;
using SYLAVEL.DataAksess.Ado;
using SYLAVEL.Logg;
using SYLAVEL.Modell;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace SYLAVEL.DataAksess.Repository
{
    [ExcludeFromCodeCoverage]
    public class EpisodeRepository : DatabaseRepositoryBase
    {
        public EpisodeRepository(int tidsavbruddForLesingFraDatabasen, ISylavelLogger logger)
            : base(tidsavbruddForLesingFraDatabasen, logger)
        {
        }

        /// <summary>
        /// Returns every episode with its related data. Because the query uses AsNoTracking, the
        /// changes made in the loop below live only in memory and are not saved by this context.
        /// </summary>
        public List<Episode> LastEpisoder()
        {
            try
            {
                List<Episode> episoder = Context.Episode
                    .Include(p => p.Pasient) 
                    .Include(p => p.Tilstander)! 
                        .ThenInclude(q => q.Koder) 
                    .Include(p => p.Prosedyrer)! 
                        .ThenInclude(p => p.Koder)
                    .Include(p => p.Avdelingsopphold)
                    .Include(p => p.Kontakt.Takster)
                    .Include(p => p.Kontakt.Helsepersoner)
                    .Include(p => p.Enheter)
                    .Include(p => p.Tidspunkter)
                    .Include(p => p.Rapporteringsenhet)
                    .AsNoTracking()
                    .ToList();

                foreach (Episode episode in episoder)
                {
                    // fyll tomme verdier til standard for å unngå runtime exceptions senere. 
                    //Trenger å lage episoderesultat ettersom dette blir lagret seperat for episoder
                    episode.Resultat = new EpisodeResultat(episode.Id);
                    foreach (var tilstand in episode.Tilstander)
                    {
                        // Clears the main-condition flag on every loaded condition, whatever the
                        // database held.
                        tilstand.ErHovedtilstand = false;
                    }
                }

                return episoder;
            }
            catch (Exception ex)
            {
                // The wrapped exception is only used for logging. The bare throw below rethrows
                // the original ex with its stack trace, not this wrapper.
                var lastEpisoderException = new Exception($"Kunne ikke laste episoder fra databasen. {ex.Message}");
                _logger.Error("Kunne ikke laste episoder fra databasen. ", lastEpisoderException);
                throw;
            }
        }

        public List<EpisodeResultat> LastEpisodeResultat()
        {
            // Tracked read of every stored episode result, with no related data loaded.
            return Context.EpisodeResultat.ToList();
        }

        public static void LagreEpisodeResultatMedAdo(IList<EpisodeResultat> resultater, ISylavelLogger logger, bool lagreDrgGrupperingStreng)
        {
            // Ikke lagre DRG-beregning før Tilstand-tabellen, da denne vil ha FK til DRG-beregning for HovedTilstand.
            var drgBeregningAdo = new DrgBeregningAdo(logger);
            // The DRG calculations are written first and the episode results second, with both
            // writers getting the same list.
            drgBeregningAdo.Lagre(resultater, lagreDrgGrupperingStreng);

            var episodeResultatAdo = new EpisodeResultatAdo(logger);
            episodeResultatAdo.Lagre(resultater);
        }

        public static void LagreEpisodeUtDatoTidMedAdo(List<Episode> episoder, ISylavelLogger logger, bool? innsettUtDatoTid)
        {
            var episodeUtDatoTidAdo = new EpisodeUtDatoTidAdo(logger);
            // innsettUtDatoTid is passed through unchanged, including null.
            episodeUtDatoTidAdo.Lagre(episoder, innsettUtDatoTid);
        }

        public static void OppdaterTilstandMedAdo(IList<Episode> episodeListe, ISylavelLogger logger)
        {
            var episodeTilstandAdo = new EpisodeTilstandAdo(logger);
            // Writes conditions for all episodes in one call through the condition writer.
            episodeTilstandAdo.Lagre(episodeListe);
        }
    }
}

/*
 * Loads every HReseptOppgjørsdata row with its patient and reporting unit, links missing ones
 * through HReseptOppgjørsdataHelper, and saves the context so new links reach the database. The
 * episode list from the constructor is kept in a static field and passed to the helper for each
 * row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using SYLAVEL.DataAksess;
using SYLAVEL.Model;

namespace SYLAVEL.Støtteklient
{
    public class HReseptOppgjørsdataRepository : DatabaseRepositoryBase
    {
        /// <summary>
        /// Static, so constructing a new repository replaces the list for all instances.
        /// </summary>
        private static IList<Episode> _episoder;

        public HReseptOppgjørsdataRepository(int tidsavbruddForLesingFraDatabasen, IList<Episode> episoder)
            : base(tidsavbruddForLesingFraDatabasen)
        {
            _episoder = episoder;
        }

        internal List<HReseptOppgjørsdata> LastHReseptOppgjørsdata()
        {
            try
            {
                var hReseptOppgjørsdataListe = Context.HReseptOppgjørsdata
                    .Include(p => p.Pasient)
                    .Include(p => p.Rapporteringsenhet)
                    .ToList();

                // Rows are loaded with tracking, unlike EpisodeRepository.LastEpisoder, so
                // SaveChanges can see the objects the helper assigns.
                hReseptOppgjørsdataListe.ForEach(hResept => 
                    HReseptOppgjørsdataHelper.KoblePasientOgRapportingsenhet(_episoder, hResept)
                );

                // The changes are saved before the list is returned,
                // and any error from the save reaches this catch.
                Context.SaveChanges();

                return hReseptOppgjørsdataListe;
            }
            catch (Exception e)
            {
                var melding = "Kunne ikke laste HReseptOppgjørsdata fra databasen. " + e.Message;
                var exception = new SYLAVELException(melding);
                _logger.Error(melding, exception);
                // throw; passes on the original exception; the SYLAVELException only carries the
                // message to the logger.
                throw;
            }
        }
    }
}

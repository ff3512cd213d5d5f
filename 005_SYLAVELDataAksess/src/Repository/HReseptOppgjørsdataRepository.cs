/*
 * Loads H-resept settlement records and fills in a missing patient and reporting unit through
 * HReseptOppgjørsdataHelper before saving. _episoder is static, so every new repository replaces
 * the list seen by all instances. The records are loaded tracked, so SaveChanges writes the links
 * set by the helper.
 */
using Microsoft.EntityFrameworkCore;
using SYLAVEL.Logg;
using SYLAVEL.Modell;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace SYLAVEL.DataAksess.Repository
{
    [ExcludeFromCodeCoverage]
    public class HReseptOppgjørsdataRepository : DatabaseRepositoryBase
    {
        private static IList<Episode> _episoder;

        public HReseptOppgjørsdataRepository(int tidsavbruddForLesingFraDatabasen, IList<Episode> episoder, ISylavelLogger logger) 
            : base(tidsavbruddForLesingFraDatabasen, logger)
        {
            _episoder = episoder;
        }

        public List<HReseptOppgjørsdata> LastHReseptOppgjørsdata()
        {
            try
            {
                // No AsNoTracking here: the context must track these records for SaveChanges to
                // persist the attached patient and unit.
                List<HReseptOppgjørsdata> hReseptOppgjørsdata = Context.HReseptOppgjørsdata
                    .Include(p => p.Pasient)
                    .Include(p => p.Rapporteringsenhet)
                    .ToList();

                // Pasient-info er ikke med i databasen
                hReseptOppgjørsdata.ForEach(hResept => HReseptOppgjørsdataHelper.KoblePasientOgRapportingsenhet(_episoder, hResept));
               
                // Persists the patient and unit links added by the helper. Any error is logged
                // below and rethrown.
                Context.SaveChanges();

                return hReseptOppgjørsdata;
            }
            catch (Exception ex) 
            {
                var feilmelding = $"Kunne ikke laste HReseptOppgjørsdata fra databasen. {ex.Message}";
                var innpakketException = new Exception(feilmelding);
                _logger.Error(feilmelding, innpakketException);
                throw;
            }
        }

    }
}

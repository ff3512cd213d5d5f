/*
 * Base for repositories that share one SylavelContext. The constructor creates the context,
 * applies the command timeout, creates a logger and caches the next identity value for seven
 * tables, and Dispose releases the context. The protected fields expose these values to derived
 * classes, which can also call HentNestePrimærnøkkel for other tables, as
 * BrukerkonfigurasjonRepository does.
 */
using SYLAVEL.DataAksess;
using SYLAVEL.Logg;
using System;
using System.Linq;

namespace SYLAVEL.Støtteklient
{
    /// <summary>
    /// Owns the SylavelContext and disposes it. At construction it caches the next identity value
    /// for several tables.
    /// </summary>
    public class DatabaseRepositoryBase : IDisposable
    {
        protected const int LagrePerRad = 1000;

        protected SylavelContext Context;

        protected readonly ILogger _logger;

        protected long FørsteLedigePrimærnøkkelOpphold;

        /// <summary>
        /// These key fields are snapshots taken at construction, so rows inserted into those tables
        /// afterwards are not reflected until a new repository is created.
        /// </summary>
        protected long FørsteLedigePrimærnøkkelOppholdPoeng;

        protected long FørsteLedigePrimærnøkkelTilstand;

        protected long FørsteLedigePrimærnøkkelHelseperson;

        protected long FørsteLedigePrimærnøkkelProsedyre;

        protected long FørsteLedigePrimærnøkkelTakst;

        protected long FørsteLedigePrimærnøkkelUnikLegekontaktDRGKode;

        protected long FørsteLedigePrimærnøkkelKode;

        public DatabaseRepositoryBase(int tidsavbruddForLesingFraDatabasen)
        {
            Context = new SylavelContext();
            // Set before the identity queries below so they already run under the configured
            // timeout, which EF's Database.CommandTimeout takes in seconds.
            Context.Database.CommandTimeout = tidsavbruddForLesingFraDatabasen;
            _logger = new Logger();

            FørsteLedigePrimærnøkkelOppholdPoeng = HentNestePrimærnøkkel("OppholdPoeng");
            FørsteLedigePrimærnøkkelTilstand = HentNestePrimærnøkkel("Tilstand");
            FørsteLedigePrimærnøkkelProsedyre = HentNestePrimærnøkkel("Prosedyre");
            FørsteLedigePrimærnøkkelHelseperson = HentNestePrimærnøkkel("Helseperson");
            FørsteLedigePrimærnøkkelTakst = HentNestePrimærnøkkel("Takst");
            FørsteLedigePrimærnøkkelUnikLegekontaktDRGKode = HentNestePrimærnøkkel("UnikLegekontaktDRGKode");
            FørsteLedigePrimærnøkkelKode = HentNestePrimærnøkkel("Kode");
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (Context != null)
            {
                Context.Dispose();
            }
        }

        protected long HentNestePrimærnøkkel(string tabellnavn)
        {
            // IDENT_CURRENT returns the last identity value generated for the named table as a
            // decimal, and adding 1 gives the next key, e.g. 500 becomes 501. The table name is
            // passed as parameter @p0 rather than concatenated into the SQL.
            var tsql = "select IDENT_CURRENT( @p0 )";
            return Convert.ToInt64(Context.Database.SqlQuery<decimal>(tsql, tabellnavn).FirstOrDefault()) + 1;
        }
    }
}

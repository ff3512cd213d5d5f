/*
 * Loads stays from the database with their related rows, clears every result table before a new
 * run, and writes stays back either through a chain of ADO writers or through Entity Framework in
 * batches. The database context, the batch size LagrePerRad and the first-free key values come
 * from the base class, which the constructor sets up with the read timeout. SlettAlleResultater is
 * meant to run before any loading or saving in a batch, since it empties the same tables the save
 * methods fill.
 */
using SYLAVEL.DataAksess;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Støtteklient.Ado;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace SYLAVEL.Støtteklient
{
    public class OppholdRepository : DatabaseRepositoryBase
    {
        public OppholdRepository(int tidsavbruddForLesingFraDatabasen)
            :
                base(tidsavbruddForLesingFraDatabasen)
        {
        }
        /// <summary>
        /// Loads every stay with its patient, reporting unit, conditions and procedures in one
        /// eager query. The Select inside Include also pulls the codes of each condition and
        /// procedure. AsNoTracking keeps the entities out of the context's change tracker, so
        /// changing them does not mark anything for saving.
        /// </summary>
        public List<Opphold> LastOpphold()
        {
            return Context.Opphold
                .AsNoTracking()
                .Include(p => p.Pasient)
                .Include(p => p.Rapporteringsenhet)
                .Include(p => p.Tilstander.Select(q => q.Koder))
                .Include(p => p.Prosedyrer.Select(q => q.Koder))
                .ToList();
        }

        /// <summary>
        /// Constraints on every table are disabled so truncate and delete can run in any order,
        /// then re-enabled and re-validated at the end. If a command throws partway, the transaction
        /// is rolled back, constraint changes included.
        /// </summary>
        public void SlettAlleResultater()
        {
            using (var transaksjon = Context.Database.BeginTransaction())
            {
                // sp_msforeachtable runs the quoted command once per table, with ? replaced by
                // each table name.
                Context.Database.ExecuteSqlCommand("EXEC sp_msforeachtable 'ALTER TABLE ? NOCHECK CONSTRAINT all'");

                Context.Database.ExecuteSqlCommand("truncate table EpisodeOppholdKobling");
                Context.Database.ExecuteSqlCommand("truncate table OppholdSærtjenesteTjenesteforløpKobling");


                // Codes are found through a subquery on Tilstand and Prosedyre ids, so they must
                // go before those rows. If the conditions were deleted first, the subquery would
                // match nothing and their codes would stay behind.
                Context.Database.ExecuteSqlCommand("delete from Kode where Tilstand_Id in (select Id from Tilstand where Opphold_Id is not null)");
                Context.Database.ExecuteSqlCommand("delete from Kode where Prosedyre_Id in (select Id from Prosedyre where Opphold_Id is not null)");
                Context.Database.ExecuteSqlCommand("delete from Kode where Tilstand_Id in (select Id from Tilstand where Særtjeneste_Id is not null)");
                Context.Database.ExecuteSqlCommand("delete from Tilstand where Opphold_Id is not null");
                Context.Database.ExecuteSqlCommand("delete from Tilstand where Særtjeneste_Id is not null");
                // Conditions that do not belong to a stay or special service are kept, but their
                // main-condition flag is cleared so that the next grouping run sets it again.
                Context.Database.ExecuteSqlCommand("update Tilstand SET ErHovedtilstand = NULL where Opphold_Id is null");

                Context.Database.ExecuteSqlCommand("delete from Prosedyre where Opphold_Id is not null");
                Context.Database.ExecuteSqlCommand("delete from Helseperson where Opphold_Id is not null");

                Context.Database.ExecuteSqlCommand("delete from Takst where Opphold_Id is not null");
                Context.Database.ExecuteSqlCommand("delete from Takst where Særtjeneste_Id is not null");

                Context.Database.ExecuteSqlCommand("delete from UnikLegekontaktDRGKode where Opphold_Id is not null");

                // Unlike the filtered deletes above, these remove every service course and stay
                // row, not just rows linked to a result.
                Context.Database.ExecuteSqlCommand("delete from Tjenesteforløp");
                Context.Database.ExecuteSqlCommand("delete from TjenesteforløpPoeng");

                Context.Database.ExecuteSqlCommand("delete from Opphold");
                Context.Database.ExecuteSqlCommand("delete from OppholdPoeng");

                Context.Database.ExecuteSqlCommand("truncate table EpisodeResultat");

                Context.Database.ExecuteSqlCommand("delete from DRGBeregningResultat");
                Context.Database.ExecuteSqlCommand("delete from EpisodeSærtjenesteKobling");
                Context.Database.ExecuteSqlCommand("delete from særtjeneste");
            
                // WITH CHECK makes SQL Server check the existing rows against each constraint, so
                // any row left that breaks a key makes this command throw.
                Context.Database.ExecuteSqlCommand("EXEC sp_msforeachtable 'ALTER TABLE ? WITH CHECK CHECK CONSTRAINT all'");

                transaksjon.Commit();
            }
        }

        /// <summary>
        /// The writers run in a fixed order: DRG calculation, the stays, their points and episode
        /// links, then the child rows. Each child writer gets its own first-free key from the base
        /// class. The code writer gets the same first-free Tilstand and Prosedyre keys as the two
        /// writers before it, so it runs after them.
        /// </summary>
        public void LagreOppholdMedAdo(IList<Opphold> oppholdsListe, string inndatatype, Logger logger, bool lagreDRGGrupperingStreng)
        {
            var drgBeregningAdo = new DrgBeregningAdo(logger);
            drgBeregningAdo.Lagre(oppholdsListe, lagreDRGGrupperingStreng);
            var oppholdAdo = new OppholdAdo(logger);
            oppholdAdo.Lagre(oppholdsListe);
            var oppholdPoengAdo = new OppholdPoengAdo(logger);
            oppholdPoengAdo.Lagre(oppholdsListe);
            var episodekoblingAdo = new EpisodekoblingAdo(logger);
            episodekoblingAdo.Lagre(oppholdsListe);
            var oppholdHelsepersonAdo = new OppholdHelsepersonAdo(logger);
            oppholdHelsepersonAdo.Lagre(oppholdsListe, FørsteLedigePrimærnøkkelHelseperson);

            var oppholdTakstAdo = new OppholdTakstAdo(logger);
            oppholdTakstAdo.Lagre(oppholdsListe, FørsteLedigePrimærnøkkelTakst);

            var oppholdUnikLegekontaktDRGKodeAdo = new OppholdUnikLegekontaktDRGKodeAdo(logger);
            oppholdUnikLegekontaktDRGKodeAdo.Lagre(oppholdsListe, FørsteLedigePrimærnøkkelUnikLegekontaktDRGKode);

            var oppholdTilstandAdo = new OppholdTilstandAdo(logger);
            oppholdTilstandAdo.Lagre(oppholdsListe, FørsteLedigePrimærnøkkelTilstand);
            var oppholdProsedyreAdo = new OppholdProsedyreAdo(logger);
            oppholdProsedyreAdo.Lagre(oppholdsListe, FørsteLedigePrimærnøkkelProsedyre);
            var oppholdKodeAdo = new KodeAdo(logger);
            oppholdKodeAdo.Lagre(oppholdsListe, FørsteLedigePrimærnøkkelKode, FørsteLedigePrimærnøkkelTilstand, FørsteLedigePrimærnøkkelProsedyre);
        }

        /// <summary>
        /// Change detection and validation are switched off so Add stays cheap on large lists. The
        /// context is saved and replaced when the counter, checked before it is incremented,
        /// reaches LagrePerRad. With LagrePerRad = 2 the third Add has a count of 2, so three stays
        /// are saved and the counter returns to 0. A fresh context starts with default settings,
        /// which is why both flags are set again. The last SaveChanges writes the remainder, and an
        /// empty list saves nothing.
        /// </summary>
        public void LagreOppholdMedEf(IList<Opphold> oppholdsListe)
        {
            Context.Configuration.AutoDetectChangesEnabled = false;
            Context.Configuration.ValidateOnSaveEnabled = false;
            var i = 0;
            foreach (var episode in oppholdsListe)
            {
                Context.Opphold.Add(episode);
                if (i++ >= LagrePerRad)
                {
                    Context.SaveChanges();
                    i = 0;
                    Context = new SylavelContext();
                    Context.Configuration.AutoDetectChangesEnabled = false;
                    Context.Configuration.ValidateOnSaveEnabled = false;
                }
            }
            Context.SaveChanges();
        }
    }
}

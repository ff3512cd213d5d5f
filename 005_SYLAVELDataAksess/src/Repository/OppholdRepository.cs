/*
 * Reads stays, clears all stay and special-service results, and writes new stays through ADO
 * writers. SlettAlleResultater runs raw SQL Server statements with constraint checking switched
 * off. LagreOppholdMedAdo writes the stays table by table, handing the first free primary keys
 * from DatabaseRepositoryBase to the writers that create child rows. _logger and Context come from
 * the base class.
 */
using Microsoft.EntityFrameworkCore;
using SYLAVEL.DataAksess.Ado;
using SYLAVEL.Logg;
using SYLAVEL.Modell;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace SYLAVEL.DataAksess.Repository
{
    [ExcludeFromCodeCoverage]
    public class OppholdRepository : DatabaseRepositoryBase
    {
        public OppholdRepository(int tidsavbruddForLesingFraDatabasen, ISylavelLogger logger)
            : base(tidsavbruddForLesingFraDatabasen, logger)
        {
        }

        /// <summary>
        /// Untracked read of all stays with patient, reporting unit, and the conditions and
        /// procedures together with their codes.
        /// </summary>
        public List<Opphold> LastOpphold()
        {
            return Context.Opphold
                .AsNoTracking()
                .Include(p => p.Pasient)
                .Include(p => p.Rapporteringsenhet)
                .Include(p => p.Tilstander)
                    .ThenInclude(q => q.Koder)
                .Include(p => p.Prosedyrer)
                    .ThenInclude(q => q.Koder)
                .ToList();
        }

        /// <summary>
        /// Deletes stay, special-service and result data with raw SQL. Conditions that do not
        /// belong to a stay are kept. The transaction log is truncated before and after when the
        /// flag is true, which is the default.
        /// </summary>
        public void SlettAlleResultater(bool trunkerTransactionLog = true)
        {
            string databaseNavn = Context.Database.GetDbConnection().Database;
            TrunkerTransactionLog(databaseNavn, trunkerTransactionLog);

            // Disables foreign key checks on every table so the deletes below can run without
            // following parent-child order.
            Context.Database.ExecuteSqlRaw("EXEC sp_msforeachtable 'ALTER TABLE ? NOCHECK CONSTRAINT all'");

            Context.Database.ExecuteSqlRaw("TRUNCATE TABLE EpisodeOppholdKobling");
            Context.Database.ExecuteSqlRaw("TRUNCATE TABLE OppholdSærtjenesteTjenesteforløpKobling");
            // Codes are deleted before their conditions and procedures, because these joins need
            // the parent rows to still exist to find the codes.
            Context.Database.ExecuteSqlRaw("DELETE k FROM Kode k INNER JOIN Tilstand t ON t.Id = k.Tilstand_Id WHERE t.Særtjeneste_Id IS NOT NULL");
            Context.Database.ExecuteSqlRaw("DELETE k FROM Kode k INNER JOIN Tilstand t ON t.Id = k.Tilstand_Id WHERE t.Opphold_Id IS NOT NULL");
            Context.Database.ExecuteSqlRaw("DELETE k FROM Kode k INNER JOIN Prosedyre p ON p.Id = k.Prosedyre_Id WHERE p.Opphold_Id IS NOT NULL");
            Context.Database.ExecuteSqlRaw("DELETE FROM Tilstand where Særtjeneste_Id is not null");
            Context.Database.ExecuteSqlRaw("DELETE FROM Tilstand where Opphold_Id is not null");
            // Conditions not tied to a stay are kept; only their main-condition flag is reset to
            // NULL.
            Context.Database.ExecuteSqlRaw("UPDATE Tilstand SET ErHovedtilstand = NULL where Opphold_Id is null");
            Context.Database.ExecuteSqlRaw("DELETE FROM Prosedyre where Opphold_Id is not null");
            Context.Database.ExecuteSqlRaw("DELETE FROM Helseperson where Opphold_Id is not null");
            Context.Database.ExecuteSqlRaw("DELETE FROM Takst where Særtjeneste_Id is not null");
            Context.Database.ExecuteSqlRaw("DELETE FROM Takst where Opphold_Id is not null");
            Context.Database.ExecuteSqlRaw("DELETE FROM UnikLegekontaktDRGKode where Opphold_Id is not null");
            Context.Database.ExecuteSqlRaw("DELETE FROM Tjenesteforløp");
            Context.Database.ExecuteSqlRaw("DELETE FROM TjenesteforløpPoeng");
            Context.Database.ExecuteSqlRaw("DELETE FROM Opphold");
            Context.Database.ExecuteSqlRaw("DELETE FROM OppholdPoeng");
            Context.Database.ExecuteSqlRaw("TRUNCATE TABLE EpisodeResultat");
            Context.Database.ExecuteSqlRaw("DELETE FROM DRGBeregningResultat");
            Context.Database.ExecuteSqlRaw("TRUNCATE TABLE EpisodeSærtjenesteKobling");
            Context.Database.ExecuteSqlRaw("DELETE FROM særtjeneste");

            // WITH CHECK revalidates existing rows when constraints are turned back on. This
            // statement fails if the deletes above left rows pointing to removed parents.
            Context.Database.ExecuteSqlRaw("EXEC sp_msforeachtable 'ALTER TABLE ? WITH CHECK CHECK CONSTRAINT all'");

            TrunkerTransactionLog(databaseNavn, trunkerTransactionLog);
        }

        /// <summary>
        /// Writes the stays one table per writer, in this order: DRG calculation, stays, points,
        /// episode links, health personnel, tariffs, unique DRG codes, conditions, procedures,
        /// codes. The logger argument is passed to each writer rather than _logger.
        /// </summary>
        public void LagreOppholdMedAdo(IList<Opphold> oppholdsListe, string inndatatype, ISylavelLogger logger, bool lagreDrgGrupperingStreng)
        {
            // Ikke lagre DRG-beregning før Tilstand-tabellen, da denne vil ha FK til DRG-beregning for HovedTilstand.
            var drgBeregningAdo = new DrgBeregningAdo(logger);
            drgBeregningAdo.Lagre(oppholdsListe, lagreDrgGrupperingStreng);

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

            var kodeAdo = new KodeAdo(logger);
            // The code writer receives the same starting keys given to the condition and procedure
            // writers, alongside its own starting key.
            kodeAdo.Lagre(oppholdsListe, FørsteLedigePrimærnøkkelKode, FørsteLedigePrimærnøkkelTilstand, FørsteLedigePrimærnøkkelProsedyre);
        }
    }
}

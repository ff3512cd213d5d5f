/*
 * Loads stays with their patient, reporting unit, conditions, procedures and codes, clears all
 * earlier run output from the database, and writes new stays back. In the staging run
 * SlettAlleResultater comes before saving, because the savers write into tables it empties.
 * LagreOppholdMedAdo reads a starting key for each table once, then calls one ADO saver per table
 * in a fixed order. LagreOppholdMedEf is the Entity Framework alternative, which adds stays and
 * saves them in batches on fresh contexts.
 */
using SYLAVEL.Ado;
using SYLAVEL.DataAksess;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace SYLAVEL
{
	public class OppholdRepository : DatabaseRepositoryBase
	{
		public OppholdRepository(int tidsavbruddForLesingFraDatabasen) : base(tidsavbruddForLesingFraDatabasen)
		{

		}

		public List<Opphold> LastOpphold()
		{
			var avdelingsoppholds = Context.Opphold
				.AsNoTracking()
				.Include(p => p.Pasient)
				.Include(p => p.Rapporteringsenhet)
				.Include(p => p.Tilstander.Select(q => q.Koder))
				.Include(p => p.Prosedyrer.Select(q => q.Koder))
				.ToList();

			// Select(a => a).ToList() builds a new list that holds the same stay objects.
			var grupperingsKoder = avdelingsoppholds.Select(a => a).ToList();
			return grupperingsKoder;
		}

		public void SlettAlleResultater()
		{
			// Constraint checks are switched off on every table so rows can be deleted in any
			// order despite foreign keys. The last statement turns them back on with WITH CHECK,
			// which checks the rows that remain. If a statement fails in between, the transaction
			// is rolled back, the switched-off checks included.
			using (var transaksjon = Context.Database.BeginTransaction())
			{
				Context.Database.ExecuteSqlCommand("EXEC sp_msforeachtable 'ALTER TABLE ? NOCHECK CONSTRAINT all'");
				// Truncate is transactional on SQL Server, so a rollback restores this table and
				// EpisodeResultat as well.
				Context.Database.ExecuteSqlCommand("truncate table EpisodeOppholdKobling");
				// Codes are deleted before their conditions and procedures, because these
				// subqueries find them through Tilstand and Prosedyre rows that must still be
				// present.
				Context.Database.ExecuteSqlCommand("delete from Kode where Tilstand_Id in (select Id from Tilstand where Opphold_Id is not null)");
				Context.Database.ExecuteSqlCommand("delete from Kode where Prosedyre_Id in (select Id from Prosedyre where Opphold_Id is not null)");
				Context.Database.ExecuteSqlCommand("delete from Kode where Tilstand_Id in (select Id from Tilstand where Særtjeneste_Id is not null)");
				Context.Database.ExecuteSqlCommand("delete from Tilstand where Opphold_Id is not null");
				Context.Database.ExecuteSqlCommand("delete from Tilstand where Særtjeneste_Id is not null");
				// Conditions not tied to a stay are kept, but their main-condition flag is cleared
				// so no value from an earlier run remains.
				Context.Database.ExecuteSqlCommand("update Tilstand SET ErHovedtilstand = NULL where Opphold_Id is null");
				Context.Database.ExecuteSqlCommand("delete from Prosedyre where Opphold_Id is not null");
				Context.Database.ExecuteSqlCommand("delete from Helseperson where Opphold_Id is not null");
				Context.Database.ExecuteSqlCommand("delete from Takst where Opphold_Id is not null");
				Context.Database.ExecuteSqlCommand("delete from Takst where Særtjeneste_Id is not null");
				Context.Database.ExecuteSqlCommand("delete from UnikLegekontaktDRGKode where Opphold_Id is not null");
				Context.Database.ExecuteSqlCommand("delete from Opphold");
				Context.Database.ExecuteSqlCommand("delete from OppholdPoeng");
				Context.Database.ExecuteSqlCommand("truncate table EpisodeResultat");
				Context.Database.ExecuteSqlCommand("delete from DRGBeregningResultat");
				Context.Database.ExecuteSqlCommand("delete from EpisodeSærtjenesteKobling");
				Context.Database.ExecuteSqlCommand("delete from særtjeneste");
				Context.Database.ExecuteSqlCommand("EXEC sp_msforeachtable 'ALTER TABLE ? WITH CHECK CHECK CONSTRAINT all'");

				transaksjon.Commit();
			}
		}

		public void LagreOppholdMedAdo(IList<Opphold> oppholdsListe, string inndatatype, Logger logger, bool lagreDRGGrupperingStreng)
		{
			// Each starting key is read once, before any insert, and the same value goes to every
			// saver that takes it, so savers for child and link rows start from the same base as
			// the saver for the parent rows.
			var oppholdPrimærNøkkel = HentNestePrimærnøkkel("Opphold");
			var oppholdpoengPrimærNøkkel = HentNestePrimærnøkkel("OppholdPoeng");
			var tilstandPrimærNøkkel = HentNestePrimærnøkkel("Tilstand");
			var prosedyrePrimærNøkkel = HentNestePrimærnøkkel("Prosedyre");
			var helsepersonPrimærnøkkel = HentNestePrimærnøkkel("Helseperson");
			var takstPrimærNøkkel = HentNestePrimærnøkkel("Takst");
			var legekontaktDRGKodePrimærnøkkel = HentNestePrimærnøkkel("UnikLegekontaktDRGKode");
			var kodePrimærNøkkel = HentNestePrimærnøkkel("Kode");

			var drgBeregningAdo = new DrgBeregningAdo(logger);
			// Of all the savers here, the strict grouping flag reaches only the DRG saver.
			drgBeregningAdo.Lagre(oppholdsListe, lagreDRGGrupperingStreng);

			var oppholdAdo = new OppholdAdo(logger);
			oppholdAdo.Lagre(oppholdsListe, inndatatype, oppholdPrimærNøkkel, oppholdpoengPrimærNøkkel);

			var oppholdPoengAdo = new OppholdPoengAdo(logger);
			oppholdPoengAdo.Lagre(oppholdsListe, oppholdpoengPrimærNøkkel);

			var episodeOppholdKoblingAdo = new EpisodekoblingAdo(logger);
			episodeOppholdKoblingAdo.Lagre(oppholdsListe, inndatatype, oppholdPrimærNøkkel);

			var oppholdHelsepersonsAdo = new OppholdHelsepersonAdo(logger);
			oppholdHelsepersonsAdo.Lagre(oppholdsListe, inndatatype, helsepersonPrimærnøkkel, oppholdPrimærNøkkel);

			var oppholdTakstAdo = new OppholdTakstAdo(logger);
			oppholdTakstAdo.Lagre(oppholdsListe, inndatatype, takstPrimærNøkkel, oppholdPrimærNøkkel);

			var oppholdUnikLegekontaktDRGKodeAdo = new OppholdUnikLegekontaktDRGKodeAdo(logger);
			oppholdUnikLegekontaktDRGKodeAdo.Lagre(oppholdsListe, inndatatype, legekontaktDRGKodePrimærnøkkel, oppholdPrimærNøkkel);

			var oppholdTilstandAdo = new OppholdTilstandAdo(logger);
			oppholdTilstandAdo.Lagre(oppholdsListe, inndatatype, oppholdPrimærNøkkel, tilstandPrimærNøkkel);

			var oppholdProsedyreAdo = new OppholdProsedyreAdo(logger);
			oppholdProsedyreAdo.Lagre(oppholdsListe, inndatatype, oppholdPrimærNøkkel, prosedyrePrimærNøkkel);

			var kodeAdo = new KodeAdo(logger);
			// Codes are saved last and receive both the condition and procedure key bases, the
			// same values given to the two savers above.
			kodeAdo.Lagre(oppholdsListe, kodePrimærNøkkel, tilstandPrimærNøkkel, prosedyrePrimærNøkkel);
		}

		public void LagreOppholdMedEf(IList<Opphold> oppholdsListe)
		{
			// Change detection and validation are turned off, so each Add and SaveChanges skips
			// those passes; the entities are saved as they are added.
			Context.Configuration.AutoDetectChangesEnabled = false;
			Context.Configuration.ValidateOnSaveEnabled = false;

			int count = 0;
			foreach (var opphold in oppholdsListe)
			{
				Context.Opphold.Add(opphold);
				// As in the episode-result batch save, a save happens after LagrePerRad + 1 adds,
				// because count++ compares its old value.
				if (count++ >= LagrePerRad)
				{
					Context.SaveChanges();
					count = 0;
					// Each batch is saved and then a new context is started, so the context does
					// not keep every stay that is added; the settings are set again on it.
					Context = new SylavelContext();
					Context.Configuration.AutoDetectChangesEnabled = false;
					Context.Configuration.ValidateOnSaveEnabled = false;
				}
			}
			// Saves the last, partial batch; with an empty list there is nothing to write.
			Context.SaveChanges();
		}
	}
}

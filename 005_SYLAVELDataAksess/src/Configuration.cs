/*
 * Configures Entity Framework migrations for SylavelContext so schema changes apply automatically,
 * even when they lose data, then after seeding resizes the SYLAVEL database file and sets simple
 * recovery.
 */
using System.Data.Entity;
using System.Data.Entity.Migrations;

namespace SYLAVEL.DataAksess
{
    public class Configuration : DbMigrationsConfiguration<SylavelContext>
    {
        public Configuration()
        {
            AutomaticMigrationsEnabled = true;
            AutomaticMigrationDataLossAllowed = true;
        }

        protected override void Seed(SylavelContext context)
        {
            context.SaveChanges();

            try
            {
                // SQL Server rejects ALTER DATABASE inside a user transaction, so these run
                // unwrapped; any failure is swallowed below, leaving the seed successful.
                context.Database.ExecuteSqlCommand(TransactionalBehavior.DoNotEnsureTransaction, "ALTER DATABASE SYLAVEL MODIFY FILE (NAME = SYLAVEL, SIZE = 500MB, FILEGROWTH = 500MB)");
                context.Database.ExecuteSqlCommand(TransactionalBehavior.DoNotEnsureTransaction, "ALTER DATABASE SYLAVEL SET RECOVERY SIMPLE");
            }
            catch
            {
            }
        }
    }
}

/*
 * Shared base for the table writers. Building any subclass loads appsettings.json into a static
 * configuration, and the writers then send an in-memory DataTable to SQL Server with SqlBulkCopy
 * over a new connection from the SylavelConnectionString entry. LagreTabell copies a table into
 * the destination of the same name and keeps the Id values it already holds. OppdaterData stages
 * rows in a session temp table, then updates Tilstand from it in one batch. Both go through
 * BulkCopyTable, which empties the DataTable after writing.
 */
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Configuration;
using System.Data;
using System.Diagnostics.CodeAnalysis;


namespace SYLAVEL.DataAksess.Ado
{
    [ExcludeFromCodeCoverage]
    internal class AdoBase
    {
        /// <summary>
        /// Static, so all instances share it and each new instance overwrites it. The static
        /// BulkCopyTable reads it, so a subclass must be constructed before that method runs.
        /// </summary>
        private static IConfiguration _konfigurasjon;
        protected int LagrePerRad = 10000;

        internal AdoBase()
        {
            _konfigurasjon = HentKonfigurasjon();
            // If SqlBulkCopyBatchSize is absent, the default of 10000 stays.
            LagrePerRad = _konfigurasjon.GetValue<int?>("SqlBulkCopyBatchSize") ?? LagrePerRad;
        }


        protected void LagreTabell(DataTable tabell)
        {
            using var connection = new SqlConnection(_konfigurasjon.GetConnectionString("SylavelConnectionString"));
            connection.Open();
            // KeepIdentity makes the server store the Id values numbered in the DataTable instead
            // of generating its own.
            BulkCopyTable(tabell, connection, SqlBulkCopyOptions.KeepIdentity);
        }

        protected void OppdaterData(DataTable tabell)
        {
            using var connection = new SqlConnection(_konfigurasjon.GetConnectionString("SylavelConnectionString"));
            using var command = new SqlCommand("", connection);

            try
            {
                connection.Open();
                // The CREATE, the bulk copy and the update batch below all share this one open
                // connection, because a temp table exists only in the session that created it.
                command.CommandText = "CREATE TABLE " + tabell + " ( [ErHovedtilstand] [bit] NULL, [Akse] [int] NULL, [TilstandNr] [int] NOT NULL, [OpphavEpisode_Id] [bigint] NULL)";
                command.ExecuteNonQuery();

                BulkCopyTable(tabell, connection, SqlBulkCopyOptions.Default);

                // Rows match on episode, state number and axis, and a null axis counts as 0 on
                // both sides. Only Tilstand rows without an Opphold_Id get the new
                // ErHovedtilstand. The batch drops #tmpTilstand by that name, so the staging table
                // is expected to be named that.
                command.CommandText = "CREATE INDEX #IX_TmpTilstand_Id ON " + tabell + "(OpphavEpisode_Id, TilstandNr) " +
                    "INCLUDE (Akse, ErHovedTilstand);" +
                    "UPDATE Tilstand " +
                    "SET ErHovedtilstand = tmp.ErHovedtilstand " +
                    "FROM Tilstand t " +
                    "INNER JOIN " + tabell + " tmp " +
                    "ON t.OpphavEpisode_Id = tmp.OpphavEpisode_Id " +
                    "AND t.TilstandNr = tmp.TilstandNr " +
                    "AND ISNULL(t.Akse, 0) = ISNULL(tmp.Akse, 0) " +
                    "WHERE Opphold_Id is null; " +
                    "DROP INDEX #IX_TmpTilstand_Id ON #tmpTilstand; " +
                    "DROP TABLE #tmpTilstand; ";

                command.CommandType = CommandType.Text;
                // GetValue<int> yields 0 when the entry is absent, and a CommandTimeout of 0 means
                // no time limit.
                command.CommandTimeout = _konfigurasjon.GetValue<int>("TidsavbruddgrenseForSkrivingtilDatabasen");
                command.ExecuteNonQuery();
            }
            finally
            {
                connection.Close();
            }
        }


        protected static void BulkCopyTable(DataTable tabell, SqlConnection connection, SqlBulkCopyOptions options)
        {
            using var bulkInsert = new SqlBulkCopy(connection, options, null);

            // A missing or non-numeric entry falls back to 3600 seconds. A batch size of 0 sends
            // all rows as a single batch.
            bulkInsert.BulkCopyTimeout = int.TryParse(_konfigurasjon["TidsavbruddgrenseForSkrivingtilDatabasen"], out var bulkCopyTimeout) ? bulkCopyTimeout : 3600;
            bulkInsert.BatchSize = int.TryParse(_konfigurasjon["SqlBulkCopyBatchSize"], out var bulkCopyBatchSize) ? bulkCopyBatchSize : 0;

            bulkInsert.DestinationTableName = tabell.TableName;
            
            // Mapping each column to a same-named destination column means the DataTable's column
            // order need not match the table's.
            foreach (var columns in tabell.Columns)
            {
                bulkInsert.ColumnMappings.Add(columns.ToString(), columns.ToString());
            }

            bulkInsert.WriteToServer(tabell);
            bulkInsert.ColumnMappings.Clear();

            // Empties the caller's table once it is written, so the caller sees zero rows
            // afterwards.
            tabell.Rows.Clear();
            tabell.Clear();
        }

        private static IConfiguration HentKonfigurasjon()
        {
            return new ConfigurationBuilder()
                .SetBasePath(Directory.GetCurrentDirectory())
                .AddJsonFile("appsettings.json", optional: false, reloadOnChange: true)
                .Build();
        }
    }
}

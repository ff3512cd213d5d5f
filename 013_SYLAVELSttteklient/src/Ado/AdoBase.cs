/*
 * Writes in-memory DataTables to the SQL Server database named by the SylavelContext connection
 * string, using SqlBulkCopy. LagreTabell inserts a table's rows directly into the destination
 * table whose name equals the DataTable's TableName, and it keeps the Id values the caller
 * supplied. The Ado subclasses call it after filling a table row by row. OppdaterData works
 * differently: it creates a table, bulk-loads the rows into it, and then updates matching Tilstand
 * rows from it in one batch that also drops the temporary table. Both methods clear the passed
 * DataTable's rows after the copy.
 */
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using SYLAVEL.Model;

namespace SYLAVEL.Støtteklient.Ado
{
    internal class AdoBase
    {
        protected const int LagrePerRad = 1000;

        /// <summary>
        /// Opens a fresh connection on each call. If the configuration has no SylavelContext entry,
        /// the ConnectionStrings indexer returns null and reading ConnectionString throws before
        /// anything is written.
        /// </summary>
        protected void LagreTabell(DataTable tabell)
        {
            using (SqlConnection sqlDestinationConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["SylavelContext"].ConnectionString))
            {
                sqlDestinationConnection.Open();

                // KeepIdentity makes the server store the Id values taken from the DataTable
                // instead of generating its own. The ids 1..n that the subclasses assign therefore
                // land in the table unchanged.
                using (var bulkCopy = new SqlBulkCopy(
                    sqlDestinationConnection,
                    SqlBulkCopyOptions.KeepIdentity,
                    null))
                {
                    bulkCopy.BulkCopyTimeout = Konstanter.DatabaseWriteTimeoutISekunder;
                    bulkCopy.DestinationTableName = tabell.TableName;

                    // Each DataTable column is mapped to the destination column of the same name,
                    // so the column order may differ from the destination's. Every DataTable
                    // column must exist in the destination, or WriteToServer fails.
                    foreach (var column in tabell.Columns)
                    {
                        bulkCopy.ColumnMappings.Add(column.ToString(), column.ToString());
                    }

                    bulkCopy.WriteToServer(tabell);
                    bulkCopy.ColumnMappings.Clear();

                    // Emptying the rows after the write leaves the caller with a table that still
                    // has its columns but no data; the subclasses dispose it right after.
                    tabell.Rows.Clear();
                    tabell.Clear();
                }
            }
        }

        /// <summary>
        /// Takes a table that has exactly the four columns created below and copies its
        /// ErHovedtilstand values onto matching Tilstand rows through an intermediate table.
        /// </summary>
        protected void OppdaterData(DataTable tabell)
        {
            using (SqlConnection sqlDestinationConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["SylavelContext"].ConnectionString))
            {
                using (SqlCommand sqlCommand = new SqlCommand("", sqlDestinationConnection))
                {
                    try
                    {
                        // The table name is built by concatenating tabell, whose ToString gives
                        // its TableName when no display expression is set. A name starting with #
                        // makes a session-local temp table in SQL Server, which is why the create,
                        // the bulk copy and the update all share this one open connection.
                        sqlDestinationConnection.Open();

                        // Opprett Temp table

                        sqlCommand.CommandText = "CREATE TABLE " + tabell + " ( [ErHovedtilstand] [bit] NULL, [Akse] [int] NULL, [TilstandNr] [int] NOT NULL, [OpphavEpisode_Id] [bigint] NULL)";
                        // This CREATE runs with the command's default timeout, because
                        // CommandTimeout is raised to 600 seconds only further down.
                        sqlCommand.ExecuteNonQuery(); //create temp table

                        // Default options here, unlike LagreTabell, so KeepIdentity is not used.
                        // The DataTable's column names must match the four columns just created.
                        using (var bulkCopy = new SqlBulkCopy(sqlDestinationConnection))
                        {
                            bulkCopy.BulkCopyTimeout = Konstanter.DatabaseWriteTimeoutISekunder;
                            bulkCopy.DestinationTableName = tabell.TableName;

                            foreach (var column in tabell.Columns)
                            {
                                bulkCopy.ColumnMappings.Add(column.ToString(), column.ToString());
                            }

                            bulkCopy.WriteToServer(tabell);
                            bulkCopy.ColumnMappings.Clear();

                            tabell.Rows.Clear();
                            tabell.Clear();
                        }
                        
                        // ISNULL(..., 0) on both sides lets a null Akse match, and it also treats
                        // null as equal to 0: a Tilstand row with Akse null matches a temp row
                        // with Akse 0. Only Tilstand rows whose Opphold_Id is null are updated.
                        // The same batch then drops #tmpTilstand by that literal name.
                        sqlCommand.CommandText = "UPDATE Tilstand " +
                                                 "SET ErHovedtilstand = tmp.ErHovedtilstand " +
                                                 "FROM Tilstand t INNER JOIN " + tabell + " tmp " +
                                                 "ON t.OpphavEpisode_Id = tmp.OpphavEpisode_Id AND t.TilstandNr = tmp.TilstandNr AND ISNULL(t.Akse, 0) = ISNULL(tmp.Akse, 0) " +
                                                 "WHERE Opphold_Id is null; DROP TABLE #tmpTilstand ";

                        sqlCommand.CommandType = CommandType.Text;
                        // The update batch gets 600 seconds before it times out.
                        sqlCommand.CommandTimeout = 600;
                        
                        sqlCommand.ExecuteNonQuery();
                    }
                    finally
                    {
                        // Runs even when a step throws. The using blocks would dispose the
                        // connection in any case.
                        sqlDestinationConnection.Close();
                    }
                }
            }
        }
    }
}

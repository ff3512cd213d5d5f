/*
 * Supplies the shared database writes that the table-specific savers build on. LagreTabell
 * bulk-inserts a filled DataTable into the database table with the same name. OppdaterData stages
 * rows in a table it creates first, then uses them to update Tilstand. Both methods read the
 * SylavelContext connection string and open a new connection on each call. Both map every
 * DataTable column to a destination column of the same name and empty the passed table once the
 * copy returns, so a caller cannot reuse its rows afterwards.
 */
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using SYLAVEL.Model;

namespace SYLAVEL.Ado
{
	/// <summary>
	/// Summary description for AdoBase.
	/// </summary>
	internal class AdoBase
	{
        protected const int LagrePerRad = 1000;

        protected void LagreTabell(DataTable tabell)
        {
            string connectionStr = ConfigurationManager.ConnectionStrings["SylavelContext"].ConnectionString;
            using (SqlConnection conn = new SqlConnection(connectionStr))
            {
                conn.Open();
                // KeepIdentity makes the server store the caller's Id values when the destination
                // Id is an identity column, instead of generating its own; the savers number their
                // rows from 1 themselves.
                using (SqlBulkCopy sqlBulkCopy = new SqlBulkCopy(conn, SqlBulkCopyOptions.KeepIdentity, null))
                {
                    // The timeout in seconds comes from Konstanter and covers the whole
                    // WriteToServer call.
                    sqlBulkCopy.BulkCopyTimeout = Konstanter.DatabaseWriteTimeoutISekunder;
                    sqlBulkCopy.DestinationTableName = tabell.TableName;
                    // Mappings go by name, so each DataColumn name must match a column in the
                    // destination table or WriteToServer fails.
                    foreach (var column in tabell.Columns)
                    {
                        sqlBulkCopy.ColumnMappings.Add(column.ToString(), column.ToString());
                    }
                    sqlBulkCopy.WriteToServer(tabell);
                    sqlBulkCopy.ColumnMappings.Clear();
                    // Rows are removed only after WriteToServer returns; if the write throws, the
                    // table keeps its rows.
                    tabell.Rows.Clear();
                    tabell.Clear();
                }
            }

           
        }

        protected void OppdaterData(DataTable tabell)
        {
            string connectionStr = ConfigurationManager.ConnectionStrings["SylavelContext"].ConnectionString;
            using (SqlConnection conn = new SqlConnection(connectionStr))
            {
                using (SqlCommand command = new SqlCommand("", conn))
                {
                    try
                    {
                        conn.Open();
                        // QuoteIdentifier brackets the table name so the concatenated SQL treats
                        // it as one identifier.
                        string tabellnavn = new SqlCommandBuilder().QuoteIdentifier(tabell.TableName);
                        // The staging table is created on the same open connection that the bulk
                        // copy and UPDATE use, so a session-scoped name (one starting with #)
                        // stays visible to all three steps. The DataTable must carry exactly these
                        // four column names for the by-name mappings to resolve.
                        command.CommandText = "CREATE TABLE " + tabellnavn + " ( [ErHovedtilstand] [bit] NULL, [Akse] [int] NULL, [TilstandNr] [int] NOT NULL, [OpphavEpisode_Id] [bigint] NULL)";
                        command.ExecuteNonQuery();
                        using (SqlBulkCopy sqlBulkCopy = new SqlBulkCopy(conn))
                        {
                            sqlBulkCopy.BulkCopyTimeout = Konstanter.DatabaseWriteTimeoutISekunder;
                            sqlBulkCopy.DestinationTableName = tabell.TableName;
                            foreach (var column in tabell.Columns)
                            {
                                sqlBulkCopy.ColumnMappings.Add(column.ToString(), column.ToString());
                            }
                            sqlBulkCopy.WriteToServer(tabell);
                            sqlBulkCopy.ColumnMappings.Clear();
                            tabell.Rows.Clear();
                            tabell.Clear();
                        }
                        // Each Tilstand row whose Opphold_Id is null takes ErHovedtilstand from
                        // the staged row with the same OpphavEpisode_Id, TilstandNr and Akse.
                        // ISNULL turns a null Akse into 0, so a staged Akse of 0 matches a stored
                        // null.
                        command.CommandText = "UPDATE Tilstand SET ErHovedtilstand = tmp.ErHovedtilstand FROM Tilstand t INNER JOIN " + tabellnavn + " tmp ON t.OpphavEpisode_Id = tmp.OpphavEpisode_Id AND t.TilstandNr = tmp.TilstandNr AND ISNULL(t.Akse, 0) = ISNULL(tmp.Akse, 0) WHERE Opphold_Id is null; DROP TABLE #tmpTilstand ";
                        command.CommandType = CommandType.Text;
                        // This 600-second timeout applies only to the UPDATE batch; the CREATE
                        // above already ran with the command's default timeout.
                        command.CommandTimeout = 600;
                        command.ExecuteNonQuery();
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
            }
        }
     }
}

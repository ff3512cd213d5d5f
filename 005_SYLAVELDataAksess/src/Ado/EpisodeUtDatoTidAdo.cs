/*
 * Writes overridden UtDatoTid values back to the Episode table, and only when the caller passes
 * innsettUtDatoTid = true. Lagre keeps the episodes whose result has HarUtDatoTidInnsattAvSYLAVEL
 * set and that have a UtDatoTid, and fills an in-memory #TmpEpisode table with (Id, UtDatoTid)
 * rows. OppdaterEpisodeData then works on a single connection: it creates that temp table in SQL
 * Server, passes the rows to BulkCopyTable, and runs an UPDATE joined on Id. The connection string
 * and command timeout come from appsettings.json, which is read once into a static configuration.
 */
using System.Data;
using Microsoft.Data.SqlClient;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.Configuration;
using SYLAVEL.Logg;
using SYLAVEL.Modell;

namespace SYLAVEL.DataAksess.Ado;

[ExcludeFromCodeCoverage]
internal class EpisodeUtDatoTidAdo(ISylavelLogger logger) : AdoBase
{
    private readonly ISylavelLogger _logger = logger;
    /// <summary>
    /// Built once when the type is initialized. appsettings.json in the current working directory
    /// is required (optional = false), so a missing file makes type initialization fail, and every
    /// later use of the class fails with it.
    /// </summary>
    private static IConfiguration _konfigurasjon = HentKonfigurasjon();

    internal void Lagre(IList<Episode> episodeListe, bool? innsettUtDatoTid)
    {
        var stopwatch = Stopwatch.StartNew();

        _logger.Info($"Oppdaterer tabell {nameof(Episode)} med {nameof(Episode.UtDatoTid)} der denne er overstyrt");

        // Both null and false stop here, so nothing is written unless the value is explicitly
        // true. The stopwatch result is not logged on this path.
        if (!(innsettUtDatoTid != null && innsettUtDatoTid.Value))
        {
            _logger.Info($"Overstyring av {nameof(Episode.UtDatoTid)} er ikke aktivert i konfigurasjonen. Ingen endringer vil bli gjort.");
            return;
        }

        // A null Resultat counts as not overridden. For example, with A (flag true, UtDatoTid
        // set), B (flag true, UtDatoTid null) and C (Resultat null), only A is kept.
        var resultatMedOverstyrtUtDato = episodeListe
            .Where(e => (e.Resultat?.HarUtDatoTidInnsattAvSYLAVEL ?? false) && e.UtDatoTid.HasValue)
            .ToList();

        if (resultatMedOverstyrtUtDato.Count == 0)
        {
            return;
        }

        using (var episodeUtDatoTidTabell = LagTempEpisodeDataTable())
        {
            foreach (var episode in resultatMedOverstyrtUtDato)
            {
                // Values are added by position, so their order must follow the column order Id,
                // UtDatoTid from LagTempEpisodeDataTable. The null-forgiving Value is covered by
                // the HasValue filter above.
                episodeUtDatoTidTabell.Rows.Add(episode.Id, episode.UtDatoTid!.Value);
            }

            OppdaterEpisodeData(episodeUtDatoTidTabell);
        }

        stopwatch.Stop();

        _logger.Info("Lagringstid for oppdatering av Episoder der UtDatoTid er overstyrt: " +
                     stopwatch.Elapsed);
    }

    private static DataTable LagTempEpisodeDataTable()
    {
        return new DataTable("#TmpEpisode")
        {
            Columns =
            {
                { nameof(Episode.Id), typeof(long) },
                { nameof(Episode.UtDatoTid), typeof(DateTime) },
            }
        };
    }

    private static IConfiguration HentKonfigurasjon()
    {
        var configurationBuilder = new ConfigurationBuilder().SetBasePath(Directory.GetCurrentDirectory())
            .AddJsonFile("appsettings.json", false, true);

        return configurationBuilder.Build();
    }

    private static void OppdaterEpisodeData(DataTable tabell)
    {
        // Every step runs on this one connection, because the #TmpEpisode temp table exists only
        // for the session that created it.
        using (var sqlConnection = new SqlConnection(_konfigurasjon.GetConnectionString("SylavelConnectionString")))
            using (var command = new SqlCommand("", sqlConnection))
            {
                try
                {
                    sqlConnection.Open();
                    // Interpolating the DataTable calls its ToString. With no DisplayExpression
                    // set, that returns the TableName #TmpEpisode.
                    command.CommandText = $"CREATE TABLE {tabell}" +
                        $" ( [{nameof(Episode.Id)}] [BIGINT] NOT NULL, [{nameof(Episode.UtDatoTid)}] [DATETIME2] NULL)";
                    command.ExecuteNonQuery();
                    
                    BulkCopyTable(tabell, sqlConnection, SqlBulkCopyOptions.Default);
                    
                    // The second batch indexes the temp table on Id, sets Episode.UtDatoTid from
                    // it through an inner join on Id, and then drops the index and the table.
                    // Episodes whose Id is not in the temp table are left unchanged.
                    command.CommandText = $"CREATE INDEX #IX_TMPEPISODE_Id ON {tabell}" +
                        $"({nameof(Episode.Id)}) INCLUDE ({nameof(Episode.UtDatoTid)}); UPDATE {nameof(Episode)} SET {nameof(Episode)}.{nameof(Episode.UtDatoTid)} = tmp.{nameof(Episode.UtDatoTid)} FROM {nameof(Episode)} INNER JOIN {tabell} tmp ON {nameof(Episode)}.{nameof(Episode.Id)} = tmp.{nameof(Episode.Id)}; DROP INDEX #IX_TMPEPISODE_Id ON {tabell}; DROP TABLE {tabell}; ";
                    command.CommandType = CommandType.Text;
                    // Only this batch gets the configured timeout; the CREATE TABLE above ran with
                    // SqlCommand's default. A missing setting reads as 0, which SqlCommand treats
                    // as no time limit.
                    command.CommandTimeout = _konfigurasjon.GetValue<int>("TidsavbruddgrenseForSkrivingtilDatabasen");
                    command.ExecuteNonQuery();
                }
                finally
                {
                    sqlConnection.Close();
                }
            }
    }
}

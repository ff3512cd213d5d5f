/*
 * Collects ErHovedtilstand, Akse, TilstandNr and the originating episode's Id for every Tilstand
 * of every given Episode into one DataTable named #tmpTilstand. That table is handed to
 * OppdaterData from AdoBase, and the log text describes the operation as updating Opphold.Tilstand
 * with ErHovedtilstand. The table has no Id column, so any matching against stored tilstander can
 * only use the four columns defined here.
 */
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using SYLAVEL.Logg;
using SYLAVEL.Modell;

namespace SYLAVEL.DataAksess.Ado;

[ExcludeFromCodeCoverage]
internal class EpisodeTilstandAdo(ISylavelLogger logger) : AdoBase
{
    private readonly ISylavelLogger _logger = logger;

    /// <summary>
    /// Rows from all episodes go into one table and one OppdaterData call. An episode with no
    /// tilstander adds no rows.
    /// </summary>
    internal void Lagre(IEnumerable<Episode> episodeListe)
    {
        var stopwatch = Stopwatch.StartNew();

        _logger.Info($"Oppdaterer tabell Opphold.{nameof(Tilstand)} med {nameof(Tilstand.ErHovedtilstand)} fra {nameof(Episode)}");

        using (var tilstandTabell = LagTilstandTabell())
        {
            foreach (var episode in episodeListe)
            {
                LeggTilTilstander(tilstandTabell, episode.Tilstander);
            }

            OppdaterData(tilstandTabell);
        }

        stopwatch.Stop();

        _logger.Info("Lagringstid for oppdatering av Opphold.Tilstand: " + stopwatch.Elapsed);
    }

    private DataTable LagTilstandTabell()
    {
        // In SQL Server, a table name that starts with a single '#' denotes a temporary table
        // local to the session.
        var tilstandTabell = new DataTable("#tmpTilstand");

        var erHovedtilstandKolonne = new DataColumn(nameof(Tilstand.ErHovedtilstand))
        {
            DataType = Type.GetType("System.Boolean"),
            AllowDBNull = true
        };
        tilstandTabell.Columns.Add(erHovedtilstandKolonne);

        var akseTilstandKolonne = new DataColumn(nameof(Tilstand.Akse))
        {
            DataType = Type.GetType("System.Int32"),
            AllowDBNull = true
        };
        tilstandTabell.Columns.Add(akseTilstandKolonne);
        
        var tilstandNrKolonne = new DataColumn(nameof(Tilstand.TilstandNr))
        {
            DataType = Type.GetType("System.Int32")
        };
        tilstandTabell.Columns.Add(tilstandNrKolonne);

        var opphavEpisodeKolonne = new DataColumn(nameof(Tilstand.OpphavEpisode) + "_" + nameof(Tilstand.OpphavEpisode.Id))
        {
            DataType = Type.GetType("System.Int64"),
            AllowDBNull = true
        };
        tilstandTabell.Columns.Add(opphavEpisodeKolonne);

        return tilstandTabell;
    }

    private void LeggTilTilstander(DataTable tabell, IEnumerable<Tilstand> tilstander)
    {
        foreach (var tilstand in tilstander)
        {
            var row = tabell.NewRow();
            row[nameof(Tilstand.ErHovedtilstand)] = tilstand.ErHovedtilstand;
            // An Akse without a value is written as DBNull. When it has a value, the boxed
            // Nullable<int> becomes a plain boxed int.
            row[nameof(Tilstand.Akse)] = tilstand.Akse.HasValue ? tilstand.Akse : DBNull.Value;
            row[nameof(Tilstand.TilstandNr)] = tilstand.TilstandNr;
            // A Tilstand with no OpphavEpisode gets DBNull in the OpphavEpisode_Id column, which
            // accepts nulls.
            row[nameof(Tilstand.OpphavEpisode) + "_" + nameof(Tilstand.OpphavEpisode.Id)] = tilstand.OpphavEpisode != null ? tilstand.OpphavEpisode.Id : DBNull.Value;

            tabell.Rows.Add(row);
        }
    }
}

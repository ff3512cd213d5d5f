/*
 * Writes every Tilstand of every Særtjeneste as a row of an in-memory Tilstand table, then passes
 * the table to the inherited LagreTabell and logs the time. Like the Takst writer, it starts from
 * a first free key supplied by the caller. It threads the running Id through LeggTilTilstander,
 * which returns the next unused value.
 */
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using SYLAVEL.Logg;
using SYLAVEL.Modell;

namespace SYLAVEL.DataAksess.Ado;

[ExcludeFromCodeCoverage(Justification = "Testes med integrasjonstester")]
internal class SærtjenesteTilstandAdo : AdoBase
{
    private readonly ISylavelLogger _logger;

    public SærtjenesteTilstandAdo(ISylavelLogger logger)
    {
        _logger = logger;
    }

    internal void Lagre(IList<Særtjeneste> særtjenester, long førsteLedigePrimærnøkkelTilstand)
    {
        var stoppUr = Stopwatch.StartNew();
        _logger.Info("Lagrer tabell Særtjeneste.Tilstand");

        using var tilstandTabell = LagTilstandTabell();

        // Each Særtjeneste's Id is copied into Særtjeneste_Id, so every row points back to its
        // owner. Example: starting at 10, owners with 2 and 3 conditions use Ids 10–11 and 12–14,
        // and 15 is left as the next free key.
        var tilstandId = førsteLedigePrimærnøkkelTilstand;

        foreach (var særtjeneste in særtjenester)
        {
            tilstandId = LeggTilTilstander(tilstandTabell, tilstandId, særtjeneste.Id, særtjeneste.Tilstander);
        }

        LagreTabell(tilstandTabell);

        stoppUr.Stop();
        _logger.Info($"Lagringstid for Særtjeneste.Tilstand: {stoppUr.Elapsed}");
    }

    private DataTable LagTilstandTabell()
    {
        var tabell = new DataTable("Tilstand");

        var id = new DataColumn("Id") { DataType = Type.GetType("System.Int64") };
        tabell.Columns.Add(id);

        var erHovedtilstand = new DataColumn("ErHovedtilstand") { DataType = Type.GetType("System.Boolean"), AllowDBNull = true };
        tabell.Columns.Add(erHovedtilstand);

        var akse = new DataColumn("Akse") { DataType = Type.GetType("System.Int32"), AllowDBNull = true };
        tabell.Columns.Add(akse);

        var tilstandNr = new DataColumn("TilstandNr") { DataType = Type.GetType("System.Int32") };
        tabell.Columns.Add(tilstandNr);

        var opphavEpisodeId = new DataColumn("OpphavEpisode_Id") { DataType = Type.GetType("System.String"), AllowDBNull = true };
        tabell.Columns.Add(opphavEpisodeId);

        var særtjenesteId = new DataColumn("Særtjeneste_Id") { DataType = Type.GetType("System.Int64") };
        tabell.Columns.Add(særtjenesteId);

        return tabell;
    }

    /// <summary>
    /// tilstander must not be null, because the foreach over it would throw.
    /// </summary>
    private long LeggTilTilstander(DataTable tabell, long tilstandId, long særtjenesteId, IEnumerable<Tilstand> tilstander)
    {
        foreach (var tilstand in tilstander)
        {
            var row = tabell.NewRow();
            row["Id"] = tilstandId;
            row["ErHovedtilstand"] = tilstand.ErHovedtilstand ?? (object)DBNull.Value;
            // A missing axis becomes a database null. A missing ErHovedtilstand does the same.
            row["Akse"] = tilstand.Akse ?? (object)DBNull.Value;
            row["TilstandNr"] = tilstand.TilstandNr;
            // A missing OpphavEpisode stores a database null; otherwise its Id is stored in the
            // OpphavEpisode_Id column.
            row["OpphavEpisode_Id"] = tilstand.OpphavEpisode is not null ? tilstand.OpphavEpisode.Id : DBNull.Value;
            row["Særtjeneste_Id"] = særtjenesteId;

            tabell.Rows.Add(row);

            // The counter advances only after the row is added, so the value returned is one past
            // the last Id used.
            tilstandId = tilstandId + 1;
        }

        return tilstandId;
    }
}

/*
 * Turns a list of Tilstand objects into a DataTable and hands it to the inherited LagreTabell,
 * logging the start and the elapsed time. Each row keeps the condition's own Id. Of the columns
 * LagPasientTabell creates, only Id and TilstandNr reject DBNull.
 */
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using SYLAVEL.Logg;
using SYLAVEL.Model;

namespace SYLAVEL.DataAksess.Ado.Inndata;

[ExcludeFromCodeCoverage]
internal class TilstandAdo : AdoBase
{
    private readonly ILogger _logger;
    internal TilstandAdo(ILogger logger)
    {
        _logger = logger;
    }

    /// <summary>
    /// Adds all non-null conditions in list order, then passes the finished table on in a single
    /// call.
    /// </summary>
    internal void Lagre(List<Tilstand> tilstander)
    {
        Stopwatch stoppeklokke = Stopwatch.StartNew();
        _logger.Info($"Lagrer tabell Tilstand");
        using DataTable pasientTabell = LagPasientTabell();
        foreach (Tilstand tilstand in tilstander)
        {
            leggTilTilstand(pasientTabell, tilstand);
        }

        LagreTabell(pasientTabell);
        stoppeklokke.Stop();
        _logger.Info($"Lagringstid for Tilstand: {stoppeklokke.Elapsed}");
    }

    /// <summary>
    /// Despite its name, it creates the table named Tilstand with the columns that leggTilTilstand
    /// fills.
    /// </summary>
    private DataTable LagPasientTabell()
    {
        DataTable tabell = new("Tilstand");

        DataColumn dc_Id = new("Id", Type.GetType("System.Int64"))
        {
            AllowDBNull = false
        };
        tabell.Columns.Add(dc_Id);

        // A nullable Boolean column, unlike the Int32 flags used elsewhere.
        DataColumn dc_ErHovedtilstand = new("ErHovedtilstand", Type.GetType("System.Boolean"));
        tabell.Columns.Add(dc_ErHovedtilstand);

        DataColumn dc_Akse = new("Akse", Type.GetType("System.Int32"));
        tabell.Columns.Add(dc_Akse);

        DataColumn dc_TilstandNr = new("TilstandNr", Type.GetType("System.Int32"))
        {
            AllowDBNull = false
        };
        tabell.Columns.Add(dc_TilstandNr);

        DataColumn dc_OpphavEpisode_Id = new("OpphavEpisode_Id", Type.GetType("System.Int64"));
        tabell.Columns.Add(dc_OpphavEpisode_Id);

        DataColumn dc_Særtjeneste_Id = new("Særtjeneste_Id", Type.GetType("System.Int64"));
        tabell.Columns.Add(dc_Særtjeneste_Id);

        DataColumn dc_Opphold_Id = new("Opphold_Id", Type.GetType("System.Int64"));
        tabell.Columns.Add(dc_Opphold_Id);

        return tabell;
    }

    /// <summary>
    /// Maps one condition to a row; a null condition adds nothing.
    /// </summary>
    private void leggTilTilstand(DataTable tabell, Tilstand tilstand)
    {
        if (tilstand == null)
            return;

        DataRow or = tabell.NewRow();
        // The Id is copied from the object, so any id clash in the input carries over to the
        // table.
        or["Id"] = tilstand.Id;
        or["ErHovedtilstand"] = tilstand.ErHovedtilstand;
        // A null Akse is stored as DBNull; otherwise its value goes into the Int32 column.
        or["Akse"] = tilstand.Akse == null ? DBNull.Value : tilstand.Akse;
        or["TilstandNr"] = tilstand.TilstandNr;
        or["OpphavEpisode_Id"] = tilstand.OpphavEpisode == null ? DBNull.Value : tilstand.OpphavEpisode.Id;
        tabell.Rows.Add(or);
    }
}

/*
 * Turns a list of Prosedyre objects into a DataTable and hands it to the inherited LagreTabell,
 * logging the start and the duration. Rows keep each procedure's own Id. The episode and stay ids
 * are read through the procedure's OpphavEpisode, and each becomes DBNull when that link is
 * missing.
 */
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using SYLAVEL.Logg;
using SYLAVEL.Model;

namespace SYLAVEL.DataAksess.Ado.Inndata;

[ExcludeFromCodeCoverage]
internal class ProsedyreAdo : AdoBase
{
    private readonly ILogger _logger;
    internal ProsedyreAdo(ILogger logger)
    {
        _logger = logger;
    }

    internal void Lagre(List<Prosedyre> prosedyreliste)
    {
        Stopwatch stoppeklokke = Stopwatch.StartNew();
        _logger.Info($"Lagrer tabell Prosedyre");
        using DataTable prosedyreTabell = LagProsedyreTabell();
        foreach (Prosedyre prosedyre in prosedyreliste)
        {
            LeggTilProsedyre(prosedyreTabell, prosedyre);
        }

        LagreTabell(prosedyreTabell);
        stoppeklokke.Stop();
        _logger.Info($"Lagringstid for Prosedyre: {stoppeklokke.Elapsed}");
    }

    private DataTable LagProsedyreTabell()
    {
        DataTable tabell = new("Prosedyre");

        // Id and ProsedyreNr have AllowDBNull set to false; the two link columns after them accept
        // DBNull.
        DataColumn dc_Id = new("Id", Type.GetType("System.Int64"))
        {
            AllowDBNull = false
        };
        tabell.Columns.Add(dc_Id);

        DataColumn dc_ProsedyreNr = new("ProsedyreNr", Type.GetType("System.Int32"))
        {
            AllowDBNull = false
        };
        tabell.Columns.Add(dc_ProsedyreNr);

        DataColumn dc_OpphavEpisode_Id = new("OpphavEpisode_Id", Type.GetType("System.Int32"));
        tabell.Columns.Add(dc_OpphavEpisode_Id);

        DataColumn dc_Opphold_Id = new("Opphold_Id", Type.GetType("System.Int64"));
        tabell.Columns.Add(dc_Opphold_Id);

        return tabell;
    }

    /// <summary>
    /// Null procedures add no row; otherwise one row is appended per procedure.
    /// </summary>
    private void LeggTilProsedyre(DataTable tabell, Prosedyre prosedyre)
    {
        if (prosedyre == null)
            return;

        DataRow or = tabell.NewRow();
        or["Id"] = prosedyre.Id;
        or["ProsedyreNr"] = prosedyre.ProsedyreNr;
        // Without an OpphavEpisode the episode id is DBNull.
        or["OpphavEpisode_Id"] = prosedyre.OpphavEpisode == null ? DBNull.Value : prosedyre.OpphavEpisode.Id;
        // The ?. covers both a missing episode and an episode without an Avdelingsopphold; either
        // case gives DBNull.
        or["Opphold_Id"] = prosedyre.OpphavEpisode?.Avdelingsopphold == null ? DBNull.Value : prosedyre.OpphavEpisode.Avdelingsopphold.Id;
        tabell.Rows.Add(or);
    }
}

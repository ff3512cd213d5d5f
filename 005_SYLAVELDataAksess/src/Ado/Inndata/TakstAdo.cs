/*
 * Turns a list of Takst objects into a DataTable and hands it to the inherited LagreTabell,
 * logging the start and the elapsed time. Row ids come from a counter held on the instance. The
 * episode and contact ids are read through each tariff's OpphavEpisode, and each becomes DBNull
 * when a link is missing.
 */
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using SYLAVEL.Logg;
using SYLAVEL.Model;

namespace SYLAVEL.DataAksess.Ado.Inndata;

[ExcludeFromCodeCoverage]
internal class TakstAdo : AdoBase
{
    private readonly ILogger _logger;
    /// <summary>
    /// Persists across Lagre calls on the same instance and only advances for rows actually added.
    /// After a first call with 4 tariffs, the next row gets 5.
    /// </summary>
    private int takstId=0;
    internal TakstAdo(ILogger logger)
    {
        _logger = logger;
    }

    internal void Lagre(List<Takst> takstliste)
    {
        Stopwatch stoppeklokke = Stopwatch.StartNew();
        _logger.Info($"Lagrer tabell Takst");
        using DataTable takstTabell = LagTakstTabell();
        foreach (Takst takst in takstliste)
        {
            LeggTilTakst(takstTabell, takst);
        }

        LagreTabell(takstTabell);
        stoppeklokke.Stop();
        _logger.Info($"Lagringstid for Takst: {stoppeklokke.Elapsed}");
    }

    private DataTable LagTakstTabell()
    {
        DataTable tabell = new("Takst");

        DataColumn dc_Id = new("Id", Type.GetType("System.Int64"))
        {
            AllowDBNull = false
        };
        tabell.Columns.Add(dc_Id);

        // Apart from Id, every column here has the default AllowDBNull, so each may hold DBNull.
        DataColumn dc_Takstnummer = new("Takstnummer", Type.GetType("System.String"));
        tabell.Columns.Add(dc_Takstnummer);

        DataColumn dc_OpphavEpisode_Id = new("OpphavEpisode_Id", Type.GetType("System.Int64"));
        tabell.Columns.Add(dc_OpphavEpisode_Id);

        DataColumn dc_Kontakt_Id = new("Kontakt_Id", Type.GetType("System.Int64"));
        tabell.Columns.Add(dc_Kontakt_Id);

        DataColumn dc_Særtjeneste_Id = new("Særtjeneste_Id", Type.GetType("System.Int64"));
        tabell.Columns.Add(dc_Særtjeneste_Id);

        DataColumn dc_Opphold_Id = new("Opphold_Id", Type.GetType("System.Int64"));
        tabell.Columns.Add(dc_Opphold_Id);

        return tabell;
    }

    /// <summary>
    /// Appends one row per non-null tariff; a null entry leaves the counter untouched.
    /// </summary>
    private void LeggTilTakst(DataTable tabell, Takst takst)
    {
        if (takst == null) return;
        DataRow or = tabell.NewRow();
        // The pre-increment makes the first id 1, not 0.
        or["Id"] = ++takstId;
        or["Takstnummer"] = (object?)takst.Takstnummer ?? DBNull.Value;
        // When there is no OpphavEpisode, the episode id is DBNull.
        or["OpphavEpisode_Id"] = takst.OpphavEpisode == null ? DBNull.Value : takst.OpphavEpisode.Id;
        // The ?. stops a missing episode from throwing, so both a missing episode and a missing
        // Kontakt give DBNull.
        or["Kontakt_Id"] = takst.OpphavEpisode?.Kontakt == null ? DBNull.Value : takst.OpphavEpisode.Kontakt.Id;
        tabell.Rows.Add(or);
    }
}

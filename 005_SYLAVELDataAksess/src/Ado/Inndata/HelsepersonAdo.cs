/*
 * Turns a list of Helseperson objects into a DataTable and hands it to the inherited LagreTabell,
 * timing and logging the work. Lagre creates the table, adds one row per non-null person and
 * passes the table on. Row ids come from a counter kept on the instance. The episode-related
 * columns are filled from the person's OpphavEpisode and its Kontakt and Avdelingsopphold, and
 * each becomes DBNull when a link in that chain is missing.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace SYLAVEL.DataAksess.Ado.Inndata;

[ExcludeFromCodeCoverage]
internal class HelsepersonAdo : AdoBase
{
    private readonly ILogger _logger;
    /// <summary>
    /// Lives as long as the instance, so ids keep counting across Lagre calls. If one call stores 3
    /// people and the next stores 2, the second batch gets 4 and 5.
    /// </summary>
    private int helsepersonId;
    internal HelsepersonAdo(ILogger logger)
    {
        _logger = logger;
    }

    internal void Lagre(List<Helseperson> helsepersoner)
    {
        Stopwatch stoppeklokke = Stopwatch.StartNew();
        _logger.Info($"Lagrer tabell Helseperson");
        using DataTable helsepersonTabell = LagHelsepersonTabell();
        foreach (Helseperson helseperson in helsepersoner)
        {
            LeggTilHelseperson(helsepersonTabell, helseperson);
        }

        LagreTabell(helsepersonTabell);
        stoppeklokke.Stop();
        _logger.Info($"Lagringstid for Helseperson: {stoppeklokke.Elapsed}");
    }

    private DataTable LagHelsepersonTabell()
    {
        DataTable tabell = new("Helseperson");

        DataColumn dc_Id = new("Id", Type.GetType("System.Int64"))
        {
            AllowDBNull = false
        };
        tabell.Columns.Add(dc_Id);

        DataColumn dc_UtførendeHelsepersonell = new("UtførendeHelsepersonell", Type.GetType("System.Int32"))
        {
            AllowDBNull = false
        };
        tabell.Columns.Add(dc_UtførendeHelsepersonell);

        DataColumn dc_Rolle = new("Rolle", Type.GetType("System.Int32"));
        tabell.Columns.Add(dc_Rolle);

        DataColumn dc_OpphavEpisode_Id = new("OpphavEpisode_Id", Type.GetType("System.Int64"));
        tabell.Columns.Add(dc_OpphavEpisode_Id);

        DataColumn dc_Kontakt_Id = new("Kontakt_Id", Type.GetType("System.Int64"));
        tabell.Columns.Add(dc_Kontakt_Id);

        DataColumn dc_Opphold_Id = new("Opphold_Id", Type.GetType("System.Int64"));
        tabell.Columns.Add(dc_Opphold_Id);

        return tabell;
    }

    /// <summary>
    /// Skips null entries before touching the counter, so ids have no gaps.
    /// </summary>
    private void LeggTilHelseperson(DataTable tabell, Helseperson helseperson)
    {
        if (helseperson == null)
            return;

        DataRow or = tabell.NewRow();
        or["Id"] = ++helsepersonId;
        or["UtførendeHelsepersonell"] = helseperson.UtførendeHelsepersonell;
        // The cast to object? gives both branches a common type, so a null Rolle is stored as
        // DBNull.
        or["Rolle"] = helseperson.Rolle == null ? DBNull.Value : (object?)helseperson.Rolle;
        or["OpphavEpisode_Id"] = helseperson.OpphavEpisode == null ? DBNull.Value : helseperson.OpphavEpisode.Id;
        // The ?. makes a missing OpphavEpisode yield DBNull here instead of throwing. The same
        // applies to a missing Kontakt, and in the next line to a missing Avdelingsopphold.
        or["Kontakt_Id"] = helseperson.OpphavEpisode?.Kontakt == null ? DBNull.Value : helseperson.OpphavEpisode.Kontakt.Id;
        or["Opphold_Id"] = helseperson.OpphavEpisode?.Avdelingsopphold == null ? DBNull.Value : helseperson.OpphavEpisode.Avdelingsopphold.Id;
        tabell.Rows.Add(or);
    }
}

/*
 * Turns a list of TidspunkEntity objects into a DataTable and hands it to the inherited
 * LagreTabell, timing and logging the save. Ids come from a counter on the instance, and each row
 * carries a time value, a type and an optional episode id.
 */
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using SYLAVEL.Logg;
using SYLAVEL.Modell;

namespace SYLAVEL.DataAksess.Ado.Inndata;

[ExcludeFromCodeCoverage]
internal class TidspunkAdo : AdoBase
{
    private readonly ISylavelLogger _logger;
    /// <summary>
    /// Counts on across Lagre calls made on the same instance; only non-null entries advance it.
    /// </summary>
    private int id=0;
    internal TidspunkAdo(ISylavelLogger logger)
    {
        _logger = logger;
    }

    internal void Lagre(List<TidspunkEntity> tidspunkter)
    {
        Stopwatch stoppeklokke = Stopwatch.StartNew();
        _logger.Info($"Lagrer tabell Tidspunkt");
        using DataTable tidspunktTabell = LagTidspunktTabell();
        foreach (TidspunkEntity tidspunkt in tidspunkter)
        {
            LeggTilTidspunkt(tidspunktTabell, tidspunkt);
        }

        LagreTabell(tidspunktTabell);
        stoppeklokke.Stop();
        _logger.Info($"Lagringstid for Tidspunkt: {stoppeklokke.Elapsed}");
    }

    /// <summary>
    /// Verdi and Type have AllowDBNull set to false, so a row missing either is rejected at
    /// Rows.Add. Episode_Id accepts DBNull.
    /// </summary>
    private DataTable LagTidspunktTabell()
    {
        DataTable tabell = new("Tidspunkt");

        DataColumn dc_Id = new("Id", Type.GetType("System.Int64"))
        {
            AllowDBNull = false
        };
        tabell.Columns.Add(dc_Id);

        DataColumn dc_Verdi = new("Verdi", Type.GetType("System.DateTime"))
        {
            AllowDBNull = false
        };
        tabell.Columns.Add(dc_Verdi);

        DataColumn dc_Type = new("Type", Type.GetType("System.Int32"))
        {
            AllowDBNull = false
        };
        tabell.Columns.Add(dc_Type);

        DataColumn dc_Episode_Id = new("Episode_Id", Type.GetType("System.Int64"));
        tabell.Columns.Add(dc_Episode_Id);

        return tabell;
    }

    /// <summary>
    /// Ignores null entries; otherwise it builds and appends one row.
    /// </summary>
    private void LeggTilTidspunkt(DataTable tabell, TidspunkEntity tidspunkt)
    {
        if (tidspunkt == null) return;
        DataRow or = tabell.NewRow();
        // The first row ever added by this instance gets 1.
        or["Id"] = ++id;
        or["Verdi"] = tidspunkt.Verdi;
        or["Type"] = tidspunkt.Type;
        // A null Episode_Id becomes DBNull; any other value goes into the Int64 column.
        or["Episode_Id"] = tidspunkt.Episode_Id == null ? DBNull.Value : tidspunkt.Episode_Id;
        tabell.Rows.Add(or);
    }
}

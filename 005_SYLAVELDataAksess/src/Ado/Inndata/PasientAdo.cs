/*
 * Numbers a list of Pasient objects, writes each into a DataTable and hands the table to the
 * inherited LagreTabell, logging the timing. Lagre stamps a fresh Id onto every Pasient object
 * before adding its row. Because of this, other code that later reads Pasient.Id from the same
 * objects sees these numbers.
 */
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using SYLAVEL.Logg;
using SYLAVEL.Model;

namespace SYLAVEL.DataAksess.Ado.Inndata;

[ExcludeFromCodeCoverage]
internal class PasientAdo : AdoBase
{
    private readonly ILogger _logger;
    internal PasientAdo(ILogger logger)
    {
        _logger = logger;
    }

    internal void Lagre(List<Pasient> pasientliste)
    {
        Stopwatch stoppeklokke = Stopwatch.StartNew();
        _logger.Info($"Lagrer tabell Pasient");
        using DataTable pasientTabell = LagPasientTabell();
        // A local counter, so each call numbers its list from 1 again.
        int Id = 0;
        foreach (Pasient pasient in pasientliste)
        {
            // Writes the id back onto the object itself, not only into the row. The first patient
            // gets 1, the second 2, and so on.
            pasient.Id = ++Id;
            LeggTilPasient(pasientTabell, pasient);
        }

        LagreTabell(pasientTabell);
        stoppeklokke.Stop();
        _logger.Info($"Lagringstid for Pasient: {stoppeklokke.Elapsed}");
    }

    private DataTable LagPasientTabell()
    {
        DataTable tabell = new("Pasient");

        DataColumn dc_Id = new("Id", Type.GetType("System.Int64"))
        {
            AllowDBNull = false
        };
        tabell.Columns.Add(dc_Id);

        DataColumn dc_Nr = new("Nr", Type.GetType("System.String"));
        tabell.Columns.Add(dc_Nr);

        DataColumn dc_Fødselsår = new("Fødselsår", Type.GetType("System.Int32"))
        {
            AllowDBNull = false
        };
        tabell.Columns.Add(dc_Fødselsår);

        DataColumn dc_KjønnKode = new("KjønnKode", Type.GetType("System.Int32"))
        {
            AllowDBNull = false
        };
        tabell.Columns.Add(dc_KjønnKode);

        return tabell;
    }

    /// <summary>
    /// Copies the four fields into a new row; Nr may be null, while Fødselsår and KjønnKode are
    /// required.
    /// </summary>
    private void LeggTilPasient(DataTable tabell, Pasient pasient)
    {
        if (pasient == null) return;
        DataRow or = tabell.NewRow();
        or["Id"] = pasient.Id;
        or["Nr"] = pasient.Nr;
        or["Fødselsår"] = pasient.Fødselsår;
        or["KjønnKode"] = pasient.KjønnKode;
        tabell.Rows.Add(or);
    }
}

/*
 * Numbers a list of Rapporteringsenhet objects, copies each into a DataTable and hands the table
 * to the inherited LagreTabell, logging the timing. Ids are assigned in Lagre and written back
 * onto the objects. Other tables that copy Rapporteringsenhet.Id from the same objects therefore
 * pick up these numbers.
 */
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using SYLAVEL.Logg;
using SYLAVEL.Model;

namespace SYLAVEL.DataAksess.Ado.Inndata;

[ExcludeFromCodeCoverage]
internal class RapporteringsenhetAdo : AdoBase
{
    private readonly ILogger _logger;

    internal RapporteringsenhetAdo(ILogger logger)
    {
        _logger = logger;
    }

    internal void Lagre(List<Rapporteringsenhet> enhetsliste)
    {
        Stopwatch stoppeklokke = Stopwatch.StartNew();
        _logger.Info($"Lagrer tabell Rapporteringsenhet");
        using DataTable rappEnhetTabell = LagRappEnhetTabell();
        // A local counter, so ids run 1, 2, 3 within each call and start over on the next call.
        int Id = 0;
        foreach (Rapporteringsenhet enhet in enhetsliste)
        {
            // Sets the id on the object before its row is built, and LeggTilRappEnhet then reads
            // it back from there.
            enhet.Id = ++Id;
            LeggTilRappEnhet(rappEnhetTabell, enhet);
        }

        LagreTabell(rappEnhetTabell);
        stoppeklokke.Stop();
        _logger.Info($"Lagringstid for Rapporteringsenhet: {stoppeklokke.Elapsed}");
    }

    private DataTable LagRappEnhetTabell()
    {
        DataTable tabell = new("Rapporteringsenhet");

        DataColumn dc_Id = new("Id", Type.GetType("System.Int64"))
        {
            AllowDBNull = false
        };
        tabell.Columns.Add(dc_Id);

        DataColumn dc_Rapporteringsenhetsnummer = new("Rapporteringsenhetsnummer", Type.GetType("System.String"));
        tabell.Columns.Add(dc_Rapporteringsenhetsnummer);

        DataColumn dc_Foretaksnummer = new("Foretaksnummer", Type.GetType("System.String"));
        tabell.Columns.Add(dc_Foretaksnummer);

        return tabell;
    }

    private void LeggTilRappEnhet(DataTable tabell, Rapporteringsenhet enhet)
    {
        if (enhet == null)
            return;

        DataRow or = tabell.NewRow();
        or["Id"] = enhet.Id;
        // Both number fields are optional strings; the cast to object? lets ?? substitute
        // DBNull.Value for null.
        or["Rapporteringsenhetsnummer"] = (object?)enhet.Rapporteringsenhetsnummer ?? DBNull.Value;
        or["Foretaksnummer"] = (object?)enhet.Foretaksnummer ?? DBNull.Value;
        tabell.Rows.Add(or);
    }
}

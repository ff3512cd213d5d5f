/*
 * Turns a list of HReseptOppgjørsdata objects into an in-memory DataTable and hands it to the
 * inherited LagreTabell, logging the start and the elapsed time. Lagre builds the empty table with
 * its fixed column layout, adds one row per item, and then passes the finished table on in a
 * single call. The row Id comes from a counter local to Lagre. Pasient_Id and
 * Rapporteringsenhet_Id copy ids already held by the linked objects, so those objects need their
 * ids set before this runs for the links to line up.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace SYLAVEL.DataAksess.Ado.Inndata;

[ExcludeFromCodeCoverage]
internal class HReseptOppgjørsdataAdo : AdoBase
{
    private readonly ILogger _logger;

    public HReseptOppgjørsdataAdo(ILogger logger)
    {
        _logger = logger;
    }

    internal void Lagre(List<HReseptOppgjørsdata> oppgjørsdata)
    {
        Stopwatch stoppeklokke = Stopwatch.StartNew();
        _logger.Info($"Lagrer tabell HReseptOppgjørsdata");
        using DataTable hReseptOppgjørsdataTabell = LagHReseptoppgjørsdataTabell();
        // The counter is local, so ids restart at 1 on every call. The pre-increment runs before
        // the null check in LeggTilHReseptOppgjørsdata, so a null entry still uses up a number:
        // for [a, null, b], a gets 1 and b gets 3.
        long Id = 0;
        foreach (HReseptOppgjørsdata oppgjør in oppgjørsdata)
        {
            LeggTilHReseptOppgjørsdata(hReseptOppgjørsdataTabell, oppgjør, ++Id);
        }

        // Runs once after every row is in, so the whole list reaches LagreTabell as one table; the
        // using declaration disposes the table when Lagre returns.
        LagreTabell(hReseptOppgjørsdataTabell);
        stoppeklokke.Stop();
        _logger.Info($"Lagringstid for HReseptOppgjørsdata: {stoppeklokke.Elapsed}");
    }

    /// <summary>
    /// Builds the column layout that LeggTilHReseptOppgjørsdata fills by name, so a renamed or
    /// retyped column here must be changed there too. The first seven columns have AllowDBNull set
    /// to false, so a DBNull in any of them makes Rows.Add throw.
    /// </summary>
    private DataTable LagHReseptoppgjørsdataTabell()
    {
        DataTable tabell = new("HReseptOppgjørsdata");

        DataColumn dc_Id = new("Id", Type.GetType("System.Int64"))
        {
            AllowDBNull = false
        };
        tabell.Columns.Add(dc_Id);

        DataColumn dc_EnkeltregningId = new("EnkeltregningId", Type.GetType("System.Int64"))
        {
            AllowDBNull = false
        };
        tabell.Columns.Add(dc_EnkeltregningId);

        DataColumn dc_Pasientløpenummer = new("Pasientløpenummer", Type.GetType("System.String"))
        {
            AllowDBNull = false
        };
        tabell.Columns.Add(dc_Pasientløpenummer);

        DataColumn dc_Fødselsår = new("Fødselsår", Type.GetType("System.Int32"))
        {
            AllowDBNull = false
        };
        tabell.Columns.Add(dc_Fødselsår);

        DataColumn dc_Kjønn = new("Kjønn", Type.GetType("System.Int32"))
        {
            AllowDBNull = false
        };
        tabell.Columns.Add(dc_Kjønn);

        DataColumn dc_Kommunenr = new("Kommunenr", Type.GetType("System.String"))
        {
            AllowDBNull = false
        };
        tabell.Columns.Add(dc_Kommunenr);

        DataColumn dc_Utleveringsdato = new("Utleveringsdato", Type.GetType("System.DateTime"))
        {
            AllowDBNull = false
        };
        tabell.Columns.Add(dc_Utleveringsdato);

        // The columns from here on keep the default AllowDBNull, so they accept DBNull.
        DataColumn dc_ATCKode = new("ATCKode", Type.GetType("System.String"));
        tabell.Columns.Add(dc_ATCKode);

        DataColumn dc_Refusjonskode = new("Refusjonskode", Type.GetType("System.String"));
        tabell.Columns.Add(dc_Refusjonskode);

        DataColumn dc_Rekvirentvirksomhet = new("Rekvirentvirksomhet", Type.GetType("System.Int32"));
        tabell.Columns.Add(dc_Rekvirentvirksomhet);

        DataColumn dc_Pasient_Id = new("Pasient_Id", Type.GetType("System.Int64"));
        tabell.Columns.Add(dc_Pasient_Id);

        DataColumn dc_Rapporteringsenhet_Id = new("Rapporteringsenhet_Id", Type.GetType("System.Int64"));
        tabell.Columns.Add(dc_Rapporteringsenhet_Id);

        return tabell;
    }

    /// <summary>
    /// Copies one item's properties into a new row and appends it to the table; the id is supplied
    /// by Lagre rather than read from the item.
    /// </summary>
    private void LeggTilHReseptOppgjørsdata(DataTable tabell, HReseptOppgjørsdata hreseptOppgjørsdata, long id)
    {
        // A null item adds no row, but Lagre has already spent its id on it.
        if (hreseptOppgjørsdata == null)
            return;

        DataRow or = tabell.NewRow();
        or["Id"] = id;
        or["EnkeltregningId"] = hreseptOppgjørsdata.EnkeltregningId;
        or["Pasientløpenummer"] = hreseptOppgjørsdata.Pasientløpenummer;
        or["Fødselsår"] = hreseptOppgjørsdata.Fødselsår;
        or["Kjønn"] = hreseptOppgjørsdata.Kjønn;
        or["Kommunenr"] = hreseptOppgjørsdata.Kommunenr;
        or["Utleveringsdato"] = hreseptOppgjørsdata.Utleveringsdato;
        or["ATCKode"] = hreseptOppgjørsdata.ATCKode;
        or["Refusjonskode"] = hreseptOppgjørsdata.Refusjonskode;
        or["Rekvirentvirksomhet"] = hreseptOppgjørsdata.Rekvirentvirksomhet;
        // The linked Pasient and Rapporteringsenhet are read as they stand, so these ids are
        // whatever PasientAdo.Lagre and RapporteringsenhetAdo.Lagre wrote back onto them, if those
        // ran first on the same objects.
        or["Pasient_Id"] = hreseptOppgjørsdata.Pasient.Id;
        or["Rapporteringsenhet_Id"] = hreseptOppgjørsdata.Rapporteringsenhet.Id;
        tabell.Rows.Add(or);
    }
}

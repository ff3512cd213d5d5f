/*
 * Turns a list of KodeEntity objects into a DataTable and hands it to the inherited LagreTabell,
 * with timing logged around the work. Lagre builds the table, then LeggTilKode adds a row for each
 * non-null code. Row ids come from an instance counter, while optional values become DBNull when
 * absent.
 */
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using SYLAVEL.Logg;
using SYLAVEL.Modell;

namespace SYLAVEL.DataAksess.Ado.Inndata;

[ExcludeFromCodeCoverage]
internal class KodeAdo : AdoBase
{
    private readonly ISylavelLogger _logger;
    /// <summary>
    /// Instance-wide and only incremented for rows actually added, so numbering continues from the
    /// previous Lagre call on the same object. For example, a second call after 10 codes starts at
    /// 11.
    /// </summary>
    private long _id = 0;
    internal KodeAdo(ISylavelLogger logger)
    {
        _logger = logger;
    }

    internal void Lagre(List<KodeEntity> kodeliste)
    {
        Stopwatch stoppeklokke = Stopwatch.StartNew();
        _logger.Info($"Lagrer tabell Kode");
        using DataTable kodeTabell = LagKodeTabell();
        foreach (KodeEntity kode in kodeliste)
        {
            LeggTilKode(kodeTabell, kode);
        }

        LagreTabell(kodeTabell);
        stoppeklokke.Stop();
        _logger.Info($"Lagringstid for Kode: {stoppeklokke.Elapsed}");
    }

    private DataTable LagKodeTabell()
    {
        DataTable tabell = new("Kode");

        DataColumn dc_Id = new("Id", Type.GetType("System.Int64"))
        {
            AllowDBNull = false
        };
        tabell.Columns.Add(dc_Id);

        DataColumn dc_KodeNr = new("KodeNr", Type.GetType("System.Int32"))
        {
            AllowDBNull = false
        };
        tabell.Columns.Add(dc_KodeNr);

        DataColumn dc_Verdi = new("Verdi", Type.GetType("System.String"));
        tabell.Columns.Add(dc_Verdi);

        DataColumn dc_Kodeverk = new("Kodeverk", Type.GetType("System.String"));
        tabell.Columns.Add(dc_Kodeverk);

        DataColumn dc_Prosedyre_Id = new("Prosedyre_Id", Type.GetType("System.Int64"));
        tabell.Columns.Add(dc_Prosedyre_Id);

        DataColumn dc_Tilstand_Id = new("Tilstand_Id", Type.GetType("System.Int64"));
        tabell.Columns.Add(dc_Tilstand_Id);

        return tabell;
    }

    /// <summary>
    /// Maps a code to a row and appends it. KodeNr is required; the other four columns may be
    /// DBNull.
    /// </summary>
    private void LeggTilKode(DataTable tabell, KodeEntity kode)
    {
        if (kode == null) return;
        DataRow or = tabell.NewRow();
        or["Id"] = ++_id;
        or["KodeNr"] = kode.KodeNr;
        // Casting to object? lets ?? fall back to DBNull.Value, so a null string is stored as a
        // database null rather than assigned as null.
        or["Verdi"] = (object?)kode.Verdi ?? DBNull.Value;
        or["Kodeverk"] = (object?)kode.Kodeverk ?? DBNull.Value;
        // A null Prosedyre_Id or Tilstand_Id is written as DBNull; otherwise the value goes into
        // the Int64 column.
        or["Prosedyre_Id"] = kode.Prosedyre_Id == null ? DBNull.Value : kode.Prosedyre_Id;
        or["Tilstand_Id"] = kode.Tilstand_Id == null ? DBNull.Value : kode.Tilstand_Id;
        tabell.Rows.Add(or);
    }
}

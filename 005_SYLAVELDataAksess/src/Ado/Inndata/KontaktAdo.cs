/*
 * Turns a list of Kontakt objects into a DataTable and hands it to the inherited LagreTabell,
 * logging the start and the elapsed time. Unlike the generated-id tables, each row keeps the
 * Kontakt's own Id. This lets other tables that store Kontakt_Id from the same objects refer to
 * these rows. Two of the columns may be null.
 */
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using SYLAVEL.Logg;
using SYLAVEL.Model;

namespace SYLAVEL.DataAksess.Ado.Inndata;

[ExcludeFromCodeCoverage]
internal class KontaktAdo : AdoBase
{
    private readonly ILogger _logger;
    internal KontaktAdo(ILogger logger)
    {
        _logger = logger;
    }

    /// <summary>
    /// Adds every non-null contact in list order, then passes the finished table on once.
    /// </summary>
    internal void Lagre(List<Kontakt> kontaktListe)
    {
        Stopwatch stoppeklokke = Stopwatch.StartNew();
        _logger.Info($"Lagrer tabell Kontakt");
        using DataTable kontaktTabell = LagKontaktTabell();
        foreach (Kontakt kontakt in kontaktListe)
        {
            LeggTilKontakt(kontaktTabell, kontakt);
        }

        LagreTabell(kontaktTabell);
        stoppeklokke.Stop();
        _logger.Info($"Lagringstid for Kontakt: {stoppeklokke.Elapsed}");
    }

    private DataTable LagKontaktTabell()
    {
        DataTable tabell = new("Kontakt");

        DataColumn dc_Id = new("Id", Type.GetType("System.Int64"))
        {
            AllowDBNull = false
        };
        tabell.Columns.Add(dc_Id);

        // Type and Aktivitetssted have AllowDBNull set to false. Aktivitetstype and
        // IndirekteAktivitet, added afterwards, accept DBNull.
        DataColumn dc_Type = new("Type", Type.GetType("System.Int32"))
        {
            AllowDBNull = false
        };
        tabell.Columns.Add(dc_Type);

        DataColumn dc_Aktivitetssted = new("Aktivitetssted", Type.GetType("System.Int32"))
        {
            AllowDBNull = false
        };
        tabell.Columns.Add(dc_Aktivitetssted);

        DataColumn dc_Aktivitetstype = new("Aktivitetstype", Type.GetType("System.Int32"));
        tabell.Columns.Add(dc_Aktivitetstype);

        DataColumn dc_IndirekteAktivitet = new("IndirekteAktivitet", Type.GetType("System.Int32"));
        tabell.Columns.Add(dc_IndirekteAktivitet);

        return tabell;
    }

    /// <summary>
    /// Null contacts are skipped; a non-null one becomes a single row.
    /// </summary>
    private void LeggTilKontakt(DataTable tabell, Kontakt kontakt)
    {
        if (kontakt == null) return;
        DataRow or = tabell.NewRow();
        // The Id is copied as it stands, so duplicates or unset ids in the input pass straight
        // through to the table.
        or["Id"] = kontakt.Id;
        or["Type"] = kontakt.Type;
        or["Aktivitetssted"] = kontakt.Aktivitetssted;
        // The cast to object? gives both branches a common type; a null value is stored as DBNull.
        or["Aktivitetstype"] = kontakt.Aktivitetstype == null ? DBNull.Value : (object?)kontakt.Aktivitetstype;
        or["IndirekteAktivitet"] = kontakt.IndirekteAktivitet == null ? DBNull.Value : (object?)kontakt.IndirekteAktivitet;
        tabell.Rows.Add(or);
    }
}

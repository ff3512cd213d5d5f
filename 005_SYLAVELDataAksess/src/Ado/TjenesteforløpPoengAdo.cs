/*
 * Writes the Poeng record of each Tjenesteforløp as one row of an in-memory TjenesteforløpPoeng
 * table, then passes the table to the inherited LagreTabell and logs the elapsed time. Its Id
 * column takes Poeng.Id, the same value the Tjenesteforløp writer stores in its Poeng_Id column,
 * so the two tables link by that Id. Scores are held in Decimal columns and the counting flag in a
 * Boolean column.
 */
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using SYLAVEL.Logg;
using SYLAVEL.Modell;

namespace SYLAVEL.DataAksess.Ado;

[ExcludeFromCodeCoverage(Justification = "Testes med integrasjonstester")]
internal class TjenesteforløpPoengAdo : AdoBase
{
    private readonly ISylavelLogger _logger;

    public TjenesteforløpPoengAdo(ISylavelLogger logger)
    {
        _logger = logger;
    }

    internal void Lagre(IEnumerable<Tjenesteforløp> tjenesteforløpListe)
    {
        var stoppUr = Stopwatch.StartNew();
        _logger.Info("Lagrer tabell TjenesteforløpPoeng");

        using var tjenesteforløpPoengTabell = LagTjenesteforløpdPoengTabell();

        // One row is added per course, in enumeration order. Neither the course nor its Poeng is
        // checked for null, so a missing one throws when LeggTilTjenesteforløpPoeng reads
        // poeng.Id.
        foreach (var tjenesteforløp in tjenesteforløpListe)
        {
            LeggTilTjenesteforløpPoeng(tjenesteforløpPoengTabell, tjenesteforløp.Poeng);
        }

        // The table is saved once, after every row has been added. An empty list still passes an
        // empty table to LagreTabell.
        LagreTabell(tjenesteforløpPoengTabell);

        stoppUr.Stop();
        _logger.Info($"Lagringstid for" + "TjenesteforløpPoeng" + $": {stoppUr.Elapsed}");
    }

    /// <summary>
    /// None of the seven columns sets AllowDBNull, so each keeps the DataColumn default and accepts
    /// a database null.
    /// </summary>
    private DataTable LagTjenesteforløpdPoengTabell()
    {
        var tabell = new DataTable("TjenesteforløpPoeng");

        var id = new DataColumn("Id") { DataType = Type.GetType("System.Int64") };
        tabell.Columns.Add(id);

        var basisPoeng = new DataColumn("TFGBasisPoeng") { DataType = Type.GetType("System.Decimal") };
        tabell.Columns.Add(basisPoeng);

        var sumAbfPoengDeltjenesterTotalt = new DataColumn("SumABFPoengDeltjenesterTotalt") { DataType = Type.GetType("System.Decimal") };
        tabell.Columns.Add(sumAbfPoengDeltjenesterTotalt);

        var sumAbfPoengDeltjenesterIsf = new DataColumn("SumABFPoengDeltjenesterISF") { DataType = Type.GetType("System.Decimal") };
        tabell.Columns.Add(sumAbfPoengDeltjenesterIsf);

        var isfPoeng = new DataColumn("ISFPoeng") { DataType = Type.GetType("System.Decimal") };
        tabell.Columns.Add(isfPoeng);

        var abfPoeng = new DataColumn("ABFPoeng") { DataType = Type.GetType("System.Decimal") };
        tabell.Columns.Add(abfPoeng);

        var erTellendeIsfTjenesteforløp = new DataColumn("ErTellendeISFTjenesteforløp") { DataType = Type.GetType("System.Boolean") };
        tabell.Columns.Add(erTellendeIsfTjenesteforløp);

        return tabell;
    }

    private void LeggTilTjenesteforløpPoeng(DataTable tabell, TjenesteforløpPoeng poeng)
    {
        var kolonne = tabell.NewRow();
        kolonne["Id"] = poeng.Id;
        kolonne["TFGBasisPoeng"] = poeng.TFGBasisPoeng;
        kolonne["SumABFPoengDeltjenesterTotalt"] = poeng.SumABFPoengDeltjenesterTotalt;
        kolonne["SumABFPoengDeltjenesterISF"] = poeng.SumABFPoengDeltjenesterISF;
        kolonne["ISFPoeng"] = poeng.ISFPoeng;
        kolonne["ABFPoeng"] = poeng.ABFPoeng;
        kolonne["ErTellendeISFTjenesteforløp"] = poeng.ErTellendeISFTjenesteforløp;

        tabell.Rows.Add(kolonne);
    }
}

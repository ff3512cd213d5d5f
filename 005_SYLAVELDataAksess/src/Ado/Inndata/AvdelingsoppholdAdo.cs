/*
 * Turns a list of Avdelingsopphold objects into an in-memory table with one non-nullable Int64 Id
 * column and passes it to the inherited LagreTabell, logging the time taken. Lagre builds the
 * empty table, adds one row per non-null item in list order, then saves once. The stopwatch covers
 * both building and saving.
 */
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using SYLAVEL.Logg;
using SYLAVEL.Model;

namespace SYLAVEL.DataAksess.Ado.Inndata;

[ExcludeFromCodeCoverage(Justification = "Testes med integrasjonstester")]
internal class AvdelingsoppholdAdo : AdoBase
{
    private readonly ILogger _logger;

    internal AvdelingsoppholdAdo(ILogger logger)
    {
        _logger = logger;
    }

    /// <summary>
    /// An empty list still builds an empty table and passes it to LagreTabell. Null entries are
    /// skipped by LeggTilAvdelingsopphold, so the table can hold fewer rows than the list.
    /// </summary>
    internal void Lagre(List<Avdelingsopphold> avdelingsoppholdliste)
    {
        var stoppUr = Stopwatch.StartNew();
        _logger.Info("Lagrer tabell Avdelingsopphold");

        using var avdelingsoppholdTabell = LagAvdelingsoppholdTabell();

        foreach (var avdelingsopphold in avdelingsoppholdliste)
        {
            LeggTilAvdelingsopphold(avdelingsoppholdTabell, avdelingsopphold);
        }
        LagreTabell(avdelingsoppholdTabell);

        stoppUr.Stop();
        _logger.Info($"Lagringstid for Avdelingsopphold: {stoppUr.Elapsed}");
    }

    private DataTable LagAvdelingsoppholdTabell()
    {
        var tabell = new DataTable("Avdelingsopphold");

        var idKolonne = new DataColumn("Id")
        {
            DataType = Type.GetType("System.Int64"),
            AllowDBNull = false
        };
        tabell.Columns.Add(idKolonne);

        return tabell;
    }

    private void LeggTilAvdelingsopphold(DataTable tabell, Avdelingsopphold avdelingsopphold)
    {
        if (avdelingsopphold == null) return;

        var kolonne = tabell.NewRow();
        kolonne["Id"] = avdelingsopphold.Id;
        tabell.Rows.Add(kolonne);
    }
}

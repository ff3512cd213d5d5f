/*
 * Writes every Takst of every Særtjeneste as a row of an in-memory Takst table, then passes the
 * table to the inherited LagreTabell and logs the elapsed time. The caller supplies the first free
 * primary key. Lagre threads a running Id through LeggtilSærtjenesteTakster, so keys follow one
 * another across all Særtjenester in enumeration order.
 */
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using SYLAVEL.Logg;
using SYLAVEL.Modell;

namespace SYLAVEL.DataAksess.Ado;

[ExcludeFromCodeCoverage(Justification = "Testes med integrasjonstester")]
internal class SærtjenesteTakstAdo : AdoBase
{
    private readonly ISylavelLogger _logger;

    public SærtjenesteTakstAdo(ISylavelLogger logger)
    {
        _logger = logger;
    }

    internal void Lagre(IEnumerable<Særtjeneste> særtjenester, long førsteLedigePrimærnøkkelTakst)
    {
        var stoppUr = Stopwatch.StartNew();
        _logger.Info("Lagrer tabell Særtjeneste.Takst");

        using var takstTabell = LagSærtjenesteTakstTabell();

        // Example: starting at 100, a Særtjeneste with two takster gets 100 and 101. One with null
        // takster leaves the counter at 102, and the next Takst gets 102.
        var takstId = førsteLedigePrimærnøkkelTakst;

        foreach (var særtjeneste in særtjenester)
        {
            takstId = LeggtilSærtjenesteTakster(takstTabell, takstId, særtjeneste.Id, særtjeneste.Takster); // Legg til takster på egen særtjeneste
        }

        LagreTabell(takstTabell);

        stoppUr.Stop();
        _logger.Info($"Lagringstid for Særtjeneste.Takst: {stoppUr.Elapsed}");
    }

    private DataTable LagSærtjenesteTakstTabell()
    {
        var tabell = new DataTable("Takst");

        var id = new DataColumn("Id") { DataType = Type.GetType("System.Int64") };
        tabell.Columns.Add(id);

        var takstnr = new DataColumn("Takstnummer") { DataType = Type.GetType("System.String") };
        tabell.Columns.Add(takstnr);

        var opphaveEpisodId = new DataColumn("OpphavEpisode_Id") { DataType = Type.GetType("System.Int64"), AllowDBNull = true };
        tabell.Columns.Add(opphaveEpisodId);

        var opphaveSærtjensteId = new DataColumn("Særtjeneste_Id") { DataType = Type.GetType("System.Int64") };
        tabell.Columns.Add(opphaveSærtjensteId);

        return tabell;
    }

    /// <summary>
    /// Returns the next free Id. Each id++ stores the current value and then advances it, so the
    /// result is one past the last row written. For null or empty takster the input comes back
    /// unchanged.
    /// </summary>
    private long LeggtilSærtjenesteTakster(DataTable tabell, long id, long særtjenesteId, IEnumerable<Takst> takster)
    {
        if (takster == null)
        {
            return id;
        }

        foreach (var takst in takster)
        {
            var kolonne = tabell.NewRow();
            kolonne["Id"] = id++;
            kolonne["Særtjeneste_Id"] = særtjenesteId;
            kolonne["Takstnummer"] = takst.Takstnummer;
            kolonne["OpphavEpisode_Id"] = takst.OpphavEpisode != null ? takst.OpphavEpisode.Id : DBNull.Value;

            tabell.Rows.Add(kolonne);
        }

        return id;
    }
}

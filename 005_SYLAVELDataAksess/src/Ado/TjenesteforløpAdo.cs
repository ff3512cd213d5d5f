/*
 * Copies a list of Tjenesteforløp objects into an in-memory Tjenesteforløp table and passes it to
 * the inherited LagreTabell, logging the total time. Each row carries the course's own Id, its
 * patient and its Poeng record's Id. It also holds links to TFG, the triggering stay or special
 * service, and an optional DRG result. Unlike the other table writers here, Lagre can call
 * LagreTabell inside the loop once a row counter reaches the inherited LagrePerRad value, and it
 * always calls it once more after the loop.
 */
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using SYLAVEL.Logg;
using SYLAVEL.Modell;

namespace SYLAVEL.DataAksess.Ado;

[ExcludeFromCodeCoverage(Justification = "Testes med integrasjonstester")]
internal class TjenesteforløpAdo : AdoBase
{
    private readonly ISylavelLogger _logger;

    public TjenesteforløpAdo(ISylavelLogger logger)
    {
        _logger = logger;
    }

    internal void Lagre(IList<Tjenesteforløp> tjenesteforløpListe)
    {
        var stoppUr = Stopwatch.StartNew();
        _logger.Info("Lagrer tabell Tjenesteforløp");

        using var tjenesteforløpTabell = LagTjenesteforløpTabell();

        // Counts the rows added so far in this call. It starts at 0 and is not reset after an
        // in-loop save.
        var currentBulkcopyRow = 0;
        foreach (var tjenesteforløp in tjenesteforløpListe)
        {
            // Id and Poeng.Id are read from the same object and passed in as arguments. A null
            // Poeng throws here, before any row is built.
            LeggTilTjenesteforløp(tjenesteforløpTabell, tjenesteforløp.Id, tjenesteforløp, tjenesteforløp.Poeng.Id);

            // The post-increment compares the count before this row. With LagrePerRad at 2, rows
            // one to three see 0, 1 and 2, so LagreTabell runs right after the third row. The
            // counter keeps rising after that, so the comparison holds for that one row only.
            if (currentBulkcopyRow++ != LagrePerRad)
            {
                continue;
            }

            LagreTabell(tjenesteforløpTabell);
        }

        // This final call runs even for an empty list or when the in-loop save never fired.
        LagreTabell(tjenesteforløpTabell);

        stoppUr.Stop();
        _logger.Info($"Lagringstid for tjenesteforløp: {stoppUr.Elapsed}");
    }

    /// <summary>
    /// Defines twenty-four columns. The three without an explicit AllowDBNull (Id, Pasient_Id,
    /// StartDato) keep the DataColumn default of true, so no column here rejects a database null on
    /// its own.
    /// </summary>
    private DataTable LagTjenesteforløpTabell()
    {
        var tabell = new DataTable("Tjenesteforløp");

        var id = new DataColumn("Id") { DataType = Type.GetType("System.Int64") };
        tabell.Columns.Add(id);

        var pid = new DataColumn("Pasient_Id") { DataType = Type.GetType("System.Int64") };
        tabell.Columns.Add(pid);

        var kommuneNr = new DataColumn("Kommunenummer") { DataType = Type.GetType("System.String"), AllowDBNull = true };
        tabell.Columns.Add(kommuneNr);

        // StartDato and SluttDato are DateTime columns but receive only the date part, because the
        // time of day is cut off in LeggTilTjenesteforløp.
        var startDato = new DataColumn("StartDato") { DataType = Type.GetType("System.DateTime") };
        tabell.Columns.Add(startDato);

        var sluttDato = new DataColumn("SluttDato") { DataType = Type.GetType("System.DateTime"), AllowDBNull = true };
        tabell.Columns.Add(sluttDato);

        var antallOpphold = new DataColumn("AntallOpphold") { DataType = Type.GetType("System.Int32"), AllowDBNull = true };
        tabell.Columns.Add(antallOpphold);

        var antallSærtjenester = new DataColumn("AntallSærtjenester") { DataType = Type.GetType("System.Int32"), AllowDBNull = true };
        tabell.Columns.Add(antallSærtjenester);

        var antallOppholdISF = new DataColumn("AntallOppholdISF") { DataType = Type.GetType("System.Int32"), AllowDBNull = true };
        tabell.Columns.Add(antallOppholdISF);

        var antallSærtjenesterISF = new DataColumn("AntallSærtjenesterISF") { DataType = Type.GetType("System.Int32"), AllowDBNull = true };
        tabell.Columns.Add(antallSærtjenesterISF);

        var poengId = new DataColumn("Poeng_Id") { DataType = Type.GetType("System.Int64"), AllowDBNull = true };
        tabell.Columns.Add(poengId);

        var tfgId = new DataColumn("TFG_Id") { DataType = Type.GetType("System.Int64"), AllowDBNull = true };
        tabell.Columns.Add(tfgId);

        var kodeUtløsendeHendelse = new DataColumn("KodeUtløsendeHendelse") { DataType = Type.GetType("System.String"), AllowDBNull = true };
        tabell.Columns.Add(kodeUtløsendeHendelse);

        var idUtløsendeOpphold = new DataColumn("IdUtløsendeOpphold") { DataType = Type.GetType("System.Int64"), AllowDBNull = true };
        tabell.Columns.Add(idUtløsendeOpphold);

        var idUtløsendeSærtjeneste = new DataColumn("IdUtløsendeSærtjeneste") { DataType = Type.GetType("System.Int64"), AllowDBNull = true };
        tabell.Columns.Add(idUtløsendeSærtjeneste);

        var år = new DataColumn("År") { DataType = Type.GetType("System.Int32"), AllowDBNull = true };
        tabell.Columns.Add(år);

        var periodenummer = new DataColumn("Periodenummer") { DataType = Type.GetType("System.Int32"), AllowDBNull = true };
        tabell.Columns.Add(periodenummer);

        var periodetype = new DataColumn("Periodetype") { DataType = Type.GetType("System.String"), AllowDBNull = true };
        tabell.Columns.Add(periodetype);

        var grupperingAlder = new DataColumn("TFGGrupperingAlder") { DataType = Type.GetType("System.Int32"), AllowDBNull = true };
        tabell.Columns.Add(grupperingAlder);

        var grupperingsregel = new DataColumn("Grupperingsregel") { DataType = Type.GetType("System.String"), AllowDBNull = true };
        tabell.Columns.Add(grupperingsregel);

        var grupperingVarighet = new DataColumn("TFGGrupperingVarighet") { DataType = Type.GetType("System.Int32"), AllowDBNull = true };
        tabell.Columns.Add(grupperingVarighet);

        var grupperingsstreng = new DataColumn("Grupperingsstreng") { DataType = Type.GetType("System.String"), AllowDBNull = true };
        tabell.Columns.Add(grupperingsstreng);

        var varighetDager = new DataColumn("VarighetDager") { DataType = Type.GetType("System.Int32"), AllowDBNull = true };
        tabell.Columns.Add(varighetDager);

        var varighetDagerISF = new DataColumn("VarighetDagerISF") { DataType = Type.GetType("System.Int32"), AllowDBNull = true };
        tabell.Columns.Add(varighetDagerISF);

        var drgBeregningResultatId = new DataColumn("DRGBeregningResultat_Id") { DataType = Type.GetType("System.Int64"), AllowDBNull = true };
        tabell.Columns.Add(drgBeregningResultatId);

        return tabell;
    }

    /// <summary>
    /// Every value is taken from the object except Id and Poeng_Id, which come from the parameters.
    /// </summary>
    private void LeggTilTjenesteforløp(DataTable tjenesteforløpTabell, long tjenesteforløpId, Tjenesteforløp tjenesteforløp, long tjenesteforløpPoengId)
    {

        var kolonne = tjenesteforløpTabell.NewRow();
        kolonne["Id"] = tjenesteforløpId;
        // Pasient and TFG are dereferenced without null checks, so a course missing either throws
        // before the row is added.
        kolonne["Pasient_Id"] = tjenesteforløp.Pasient.Id;
        kolonne["Kommunenummer"] = tjenesteforløp.Kommunenummer;
        // .Date sets the time to midnight, so 14:30 on a given day is stored as 00:00 on that day.
        // A null SluttDato becomes a database null through ?. and ??.
        kolonne["StartDato"] = tjenesteforløp.StartDato.Date;
        kolonne["SluttDato"] = tjenesteforløp.SluttDato?.Date ?? (object)DBNull.Value;
        // Each nullable count stores its value or, when it has none, DBNull. A zero is stored as
        // zero, not as null.
        kolonne["AntallOpphold"] = tjenesteforløp.AntallOpphold ?? (object)DBNull.Value;
        kolonne["AntallSærtjenester"] = tjenesteforløp.AntallSærtjenester ?? (object)DBNull.Value;
        kolonne["AntallOppholdISF"] = tjenesteforløp.AntallOppholdISF ?? (object)DBNull.Value;
        kolonne["AntallSærtjenesterISF"] = tjenesteforløp.AntallSærtjenesterISF ?? (object)DBNull.Value;
        kolonne["Poeng_Id"] = tjenesteforløpPoengId;
        kolonne["TFG_Id"] = tjenesteforløp.TFG.Id;
        kolonne["KodeUtløsendeHendelse"] = tjenesteforløp.KodeUtløsendeHendelse;
        kolonne["IdUtløsendeOpphold"] = tjenesteforløp.IdUtløsendeOpphold ?? (object)DBNull.Value;
        kolonne["IdUtløsendeSærtjeneste"] = tjenesteforløp.IdUtløsendeSærtjeneste ?? (object)DBNull.Value;
        kolonne["År"] = tjenesteforløp.År ?? (object)DBNull.Value;
        kolonne["Periodenummer"] = tjenesteforløp.Periodenummer ?? (object)DBNull.Value;
        kolonne["Periodetype"] = tjenesteforløp.Periodetype ?? (object)DBNull.Value;
        kolonne["TFGGrupperingAlder"] = tjenesteforløp.TFGGrupperingAlder ?? (object)DBNull.Value;
        kolonne["Grupperingsregel"] = tjenesteforløp.Grupperingsregel ?? (object)DBNull.Value;
        kolonne["TFGGrupperingVarighet"] = tjenesteforløp.TFGGrupperingVarighet ?? (object)DBNull.Value;
        kolonne["Grupperingsstreng"] = tjenesteforløp.Grupperingsstreng ?? (object)DBNull.Value;
        kolonne["VarighetDager"] = tjenesteforløp.VarighetDager ?? (object)DBNull.Value;
        kolonne["VarighetDagerISF"] = tjenesteforløp.VarighetDagerISF ?? (object)DBNull.Value;
        // ?. yields null when DRGBeregningResultat is missing, and ?? then stores a database null
        // instead of an Id.
        kolonne["DRGBeregningResultat_Id"] = tjenesteforløp.DRGBeregningResultat?.Id ?? (object)DBNull.Value;

        tjenesteforløpTabell.Rows.Add(kolonne);
    }
}

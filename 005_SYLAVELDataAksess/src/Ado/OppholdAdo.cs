/*
 * Copies a sequence of Opphold objects into an in-memory DataTable named Opphold and hands that
 * table to the LagreTabell method inherited from AdoBase. Lagre builds the empty table once with
 * LagOppholdTabell, then calls LeggTilOpphold for each item, which turns it into one row.
 * LagreTabell is called partway through the loop when a counter matches LagrePerRad, and once more
 * after the loop. The column names created in LagOppholdTabell are the same strings used as row
 * indexers in LeggTilOpphold, so the two methods must be changed together. Elapsed time and a
 * memory reading are logged only after the table has been disposed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using SYLAVEL.Logg;
using SYLAVEL.Modell;

namespace SYLAVEL.DataAksess.Ado;

/// <summary>
/// Holds no state besides the logger, and each Lagre call builds a fresh table, so one instance can
/// serve several calls in turn.
/// </summary>
[ExcludeFromCodeCoverage]
internal class OppholdAdo : AdoBase
{
    /// <summary>
    /// Receives the progress, timing and memory messages. It is never checked for null, so a null
    /// logger fails at the first Info call in Lagre.
    /// </summary>
    private readonly ISylavelLogger _logger;

    public OppholdAdo(ISylavelLogger logger)
    {
        _logger = logger;
    }

    /// <summary>
    /// Adds one row per item in the order the sequence yields them, and enumerates the sequence
    /// once. An item whose Pasient or Rapporteringsenhet is null makes LeggTilOpphold throw, which
    /// leaves Lagre before the final LagreTabell call. This method does nothing to undo rows
    /// already passed to an earlier intermediate call.
    /// </summary>
    internal void Lagre(IEnumerable<Opphold> oppholdsListe)
    {
        // Started before the table is built, so the logged time covers building, filling and every
        // LagreTabell call.
        var sw = Stopwatch.StartNew();
        _logger.Info("Lagrer tabell Opphold");

        // The using block disposes the DataTable when it ends, even when adding a row or saving
        // throws. The timing and memory lines after the block run only when everything succeeded.
        using (var tabell = LagOppholdTabell())
        {
            // Counts the rows added in this call, for comparison with LagrePerRad.
            var telleverk = 0;
            foreach (var r in oppholdsListe)
            {
                LeggTilOpphold(tabell, r);
                // The postfix increment compares the value from before this row was counted, so
                // the match comes after row number LagrePerRad + 1. For example, with LagrePerRad
                // at 1000, the intermediate save runs right after the 1001st row is added.
                if (telleverk++ == LagrePerRad)
                    LagreTabell(tabell);
            }

            // Called unconditionally after the loop, so rows added after any intermediate save
            // still reach LagreTabell. An empty input still makes this one call, with a table that
            // has columns but no rows.
            LagreTabell(tabell);
        }

        sw.Stop();
        _logger.Info("Lagringstid for Opphold: " + sw.Elapsed);
        // Placed after the using block, so the reading is taken once the table has been disposed.
        _logger.LogMemory("etter lagring av tabell Opphold");
    }

    /// <summary>
    /// Defines the schema only: each column gets a name and a CLR type, and no primary key,
    /// constraint or row is added. Type.GetType with a System type name resolves to the same type
    /// as typeof, for example System.Int64 gives long. An indexer name in LeggTilOpphold that is
    /// missing here throws ArgumentException when the row is filled.
    /// </summary>
    private DataTable LagOppholdTabell()
    {
        var tabell = new DataTable("Opphold");

        // No uniqueness is declared on Id, so duplicate ids from the model are accepted by the
        // table at this stage.
        var søylePrimærnøkkel = new DataColumn("Id")
        {
            DataType = Type.GetType("System.Int64")
        };
        tabell.Columns.Add(søylePrimærnøkkel);

        var søyleAntallAvdelingsopphold = new DataColumn("AntallAvdelingsopphold")
        {
            DataType = Type.GetType("System.Int32")
        };
        tabell.Columns.Add(søyleAntallAvdelingsopphold);

        var søyleAntallKontakter = new DataColumn("AntallKontakter")
        {
            DataType = Type.GetType("System.Int32")
        };
        tabell.Columns.Add(søyleAntallKontakter);

        var søyleInnDatoTid = new DataColumn("InnDatoTid")
        {
            DataType = Type.GetType("System.DateTime")
        };
        tabell.Columns.Add(søyleInnDatoTid);

        // UtDatoTid is the first of the columns that LeggTilOpphold fills with DBNull.Value when
        // the model value has none.
        var søyleUtDatoTid = new DataColumn("UtDatoTid")
        {
            DataType = Type.GetType("System.DateTime"),
            AllowDBNull = true
        };
        tabell.Columns.Add(søyleUtDatoTid);

        var søyleKommunenummer = new DataColumn("Kommunenummer")
        {
            DataType = Type.GetType("System.String"),
            AllowDBNull = true
        };
        tabell.Columns.Add(søyleKommunenummer);

        var søyleDRGGrupperingAlder = new DataColumn("DRGGrupperingAlder")
        {
            DataType = Type.GetType("System.Int32"),
            AllowDBNull = true
        };
        tabell.Columns.Add(søyleDRGGrupperingAlder);

        var søyleDRGGrupperingAvslutningsmåte = new DataColumn("DRGGrupperingAvslutningsmåte")
        {
            DataType = Type.GetType("System.String"),
            AllowDBNull = true
        };
        tabell.Columns.Add(søyleDRGGrupperingAvslutningsmåte);

        var søyleDRGGrupperingVarighet = new DataColumn("DRGGrupperingVarighet")
        {
            DataType = Type.GetType("System.Int32"),
            AllowDBNull = true
        };
        tabell.Columns.Add(søyleDRGGrupperingVarighet);

        var søyleLOSDøgnskillerForPoengberegning = new DataColumn("LOSDøgnskillerForPoengberegning")
        {
            DataType = Type.GetType("System.Int32"),
            AllowDBNull = true
        };
        tabell.Columns.Add(søyleLOSDøgnskillerForPoengberegning);

        // Typed Decimal, unlike the Int32 column before it, so fractional values are kept without
        // rounding.
        var søyleLOS24TimersperioderForPoengberegning = new DataColumn("LOS24TimersperioderForPoengberegning")
        {
            DataType = Type.GetType("System.Decimal"),
            AllowDBNull = true
        };
        tabell.Columns.Add(søyleLOS24TimersperioderForPoengberegning);

        // The columns ending in _Id hold the Id of a related object rather than the object itself.
        // LeggTilOpphold reads .Id from the reference, or writes DBNull.Value for the references
        // it checks for null.
        var søyleDRGBeregningResultat = new DataColumn("DRGBeregningResultat_Id")
        {
            DataType = Type.GetType("System.Int64"),
            AllowDBNull = true
        };
        tabell.Columns.Add(søyleDRGBeregningResultat);

        var søylePasient = new DataColumn("Pasient_Id")
        {
            DataType = Type.GetType("System.Int64"),
            AllowDBNull = true
        };
        tabell.Columns.Add(søylePasient);

        var søyleRapporteringsenhet = new DataColumn("Rapporteringsenhet_Id")
        {
            DataType = Type.GetType("System.Int64"),
            AllowDBNull = true
        };
        tabell.Columns.Add(søyleRapporteringsenhet);

        var søyleTjenesteforløp = new DataColumn("Tjenesteforløp_Id")
        {
            DataType = Type.GetType("System.Int64"),
            AllowDBNull = true
        };
        tabell.Columns.Add(søyleTjenesteforløp);

        var søylePoeng = new DataColumn("Poeng_Id")
        {
            DataType = Type.GetType("System.Int64"),
            AllowDBNull = true
        };
        tabell.Columns.Add(søylePoeng);

        var søyleFørsteTellendeEpisode = new DataColumn("FørsteTellendeEpisode_Id")
        {
            DataType = Type.GetType("System.Int64"),
            AllowDBNull = true
        };
        tabell.Columns.Add(søyleFørsteTellendeEpisode);

        var søyleSisteTellendeEpisode = new DataColumn("SisteTellendeEpisode_Id")
        {
            DataType = Type.GetType("System.Int64"),
            AllowDBNull = true
        };
        tabell.Columns.Add(søyleSisteTellendeEpisode);

        var søyleHovedepisode = new DataColumn("Hovedepisode_Id")
        {
            DataType = Type.GetType("System.Int64"),
            AllowDBNull = true
        };
        tabell.Columns.Add(søyleHovedepisode);

        var søyleTilSted = new DataColumn("TilSted")
        {
            DataType = Type.GetType("System.Int32"),
            AllowDBNull = true
        };
        tabell.Columns.Add(søyleTilSted);

        // ErSærfinansiert and the other boolean columns defined without AllowDBNull are filled
        // straight from the model's properties, with no DBNull branch in LeggTilOpphold.
        var søyleErSærfinansiert = new DataColumn("ErSærfinansiert")
        {
            DataType = Type.GetType("System.Boolean")
        };
        tabell.Columns.Add(søyleErSærfinansiert);

        var søyleFørsteUtskrivningsklartidspunkt = new DataColumn("FørsteUtskrivningsklartidspunkt")
        {
            DataType = Type.GetType("System.DateTime"),
            AllowDBNull = true
        };
        tabell.Columns.Add(søyleFørsteUtskrivningsklartidspunkt);

        var søyleErPHVEllerTSB = new DataColumn("ErPHVEllerTSB")
        {
            DataType = Type.GetType("System.Boolean")
        };
        tabell.Columns.Add(søyleErPHVEllerTSB);

        var søyleErLaboratorietjeneste = new DataColumn("ErLaboratorietjeneste")
        {
            DataType = Type.GetType("System.Boolean")
        };
        tabell.Columns.Add(søyleErLaboratorietjeneste);

        var søyleOmsorgsnivå = new DataColumn("Omsorgsnivå")
        {
            DataType = Type.GetType("System.Int32"),
            AllowDBNull = true
        };
        tabell.Columns.Add(søyleOmsorgsnivå);

        var søyleErUnntaksbehandlet = new DataColumn("ErUnntaksbehandlet")
        {
            DataType = Type.GetType("System.Boolean")
        };
        tabell.Columns.Add(søyleErUnntaksbehandlet);

        var søyleErUtførtAvISFGodkjentAvdeling = new DataColumn("ErUtførtAvISFGodkjentAvdeling")
        {
            DataType = Type.GetType("System.Boolean")
        };
        tabell.Columns.Add(søyleErUtførtAvISFGodkjentAvdeling);

        var søyleDebitor = new DataColumn("Debitor")
        {
            DataType = Type.GetType("System.Int32"),
            AllowDBNull = true
        };
        tabell.Columns.Add(søyleDebitor);

        var søyleInnmåteHastegrad = new DataColumn("InnmåteHastegrad")
        {
            DataType = Type.GetType("System.Int32"),
            AllowDBNull = true
        };
        tabell.Columns.Add(søyleInnmåteHastegrad);

        var søyleAktivitetssted = new DataColumn("Aktivitetssted")
        {
            DataType = Type.GetType("System.Int32"),
            AllowDBNull = true
        };
        tabell.Columns.Add(søyleAktivitetssted);

        var søyleEOCRegler = new DataColumn("EOCRegler")
        {
            DataType = Type.GetType("System.String"),
            AllowDBNull = true
        };
        tabell.Columns.Add(søyleEOCRegler);

        var søyleKontakttype = new DataColumn("Kontakttype")
        {
            DataType = Type.GetType("System.Int32"),
            AllowDBNull = true
        };
        tabell.Columns.Add(søyleKontakttype);

        // These flag columns, and the two DateTime columns after them, are copied from nullable
        // model properties. LeggTilOpphold writes DBNull.Value when those properties have no
        // value.
        var søyleHarUtDatoTidInnsattAvSYLAVEL =
            new DataColumn("HarUtDatoTidInnsattAvSYLAVEL")
            {
                DataType = Type.GetType("System.Boolean"),
                AllowDBNull = true
            };
        tabell.Columns.Add(søyleHarUtDatoTidInnsattAvSYLAVEL);

        var søyleHarInnDatoTidInnsattAvSYLAVEL =
            new DataColumn("HarInnDatoTidInnsattAvSYLAVEL")
            {
                DataType = Type.GetType("System.Boolean"),
                AllowDBNull = true
            };
        tabell.Columns.Add(søyleHarInnDatoTidInnsattAvSYLAVEL);

        var søyleUtDatoTidInnsattAvSYLAVEL = new DataColumn("UtDatoTidInnsattAvSYLAVEL")
        {
            DataType = Type.GetType("System.DateTime"),
            AllowDBNull = true
        };
        tabell.Columns.Add(søyleUtDatoTidInnsattAvSYLAVEL);

        var søyleInnDatoTidInnsattAvSYLAVEL = new DataColumn("InnDatoTidInnsattAvSYLAVEL")
        {
            DataType = Type.GetType("System.DateTime"),
            AllowDBNull = true
        };
        tabell.Columns.Add(søyleInnDatoTidInnsattAvSYLAVEL);

        var søyleLOS24TimersPerioderForAktivitetsmål =
            new DataColumn("LOS24TimersPerioderForAktivitetsmål")
            {
                DataType = Type.GetType("System.Decimal"),
                AllowDBNull = true
            };
        tabell.Columns.Add(søyleLOS24TimersPerioderForAktivitetsmål);

        return tabell;
    }

    /// <summary>
    /// Creates one row from one Opphold and appends it to tabell. Every column defined in
    /// LagOppholdTabell is assigned. The order of the assignments does not matter, because each
    /// value is addressed by column name.
    /// </summary>
    private void LeggTilOpphold(DataTable tabell, Opphold opphold)
    {
        // NewRow returns a detached row with this table's columns. The row joins the table only at
        // Rows.Add, so an exception while filling it leaves the table unchanged.
        var rad = tabell.NewRow();

        rad["Id"] = opphold.Id;
        rad["AntallAvdelingsopphold"] = opphold.AntallAvdelingsopphold;
        rad["AntallKontakter"] = opphold.AntallKontakter;
        rad["InnDatoTid"] = opphold.InnDatoTid;
        // An empty nullable is written as DBNull.Value, the marker DataTable uses for a null cell.
        // The conditional expression has type object, so a present value is boxed.
        rad["UtDatoTid"] = opphold.UtDatoTid.HasValue ? opphold.UtDatoTid.Value : DBNull.Value;
        // Reference-typed values such as strings are compared with null directly, because they
        // have no HasValue.
        rad["Kommunenummer"] = opphold.Kommunenummer == null ? DBNull.Value : opphold.Kommunenummer;
        rad["DRGGrupperingAlder"] =
            opphold.DRGGrupperingAlder.HasValue ? opphold.DRGGrupperingAlder.Value : DBNull.Value;
        rad["DRGGrupperingAvslutningsmåte"] = opphold.DRGGrupperingAvslutningsmåte == null
            ? DBNull.Value
            : opphold.DRGGrupperingAvslutningsmåte;
        rad["DRGGrupperingVarighet"] =
            opphold.DRGGrupperingVarighet.HasValue ? opphold.DRGGrupperingVarighet.Value : DBNull.Value;
        rad["LOSDøgnskillerForPoengberegning"] = opphold.LOSDøgnskillerForPoengberegning.HasValue
            ? opphold.LOSDøgnskillerForPoengberegning.Value
            : DBNull.Value;
        rad["LOS24TimersperioderForPoengberegning"] = opphold.LOS24TimersperioderForPoengberegning.HasValue
            ? opphold.LOS24TimersperioderForPoengberegning.Value
            : DBNull.Value;

        // Linked objects are checked for null before .Id is read. A missing link becomes
        // DBNull.Value instead of throwing.
        rad["DRGBeregningResultat_Id"] = opphold.DRGBeregningResultat == null ? DBNull.Value : opphold.DRGBeregningResultat.Id;
        // Pasient and Rapporteringsenhet are dereferenced without a null check. Each Opphold must
        // have both set, or a NullReferenceException stops the whole Lagre call.
        rad["Pasient_Id"] = opphold.Pasient.Id;
        // Here the nullable itself is passed rather than .Value. Boxing a Nullable that has a
        // value yields the plain Int64, so the cell gets the same type either way. The same holds
        // for the later lines written this way.
        rad["Tjenesteforløp_Id"] =
            opphold.TjenesteforløpId.HasValue ? opphold.TjenesteforløpId : DBNull.Value;
        rad["Rapporteringsenhet_Id"] = opphold.Rapporteringsenhet.Id;
        rad["Poeng_Id"] = opphold.Poeng == null ? DBNull.Value : opphold.Poeng.Id;

        rad["FørsteTellendeEpisode_Id"] = opphold.FørsteTellendeEpisode == null
            ? DBNull.Value
            : opphold.FørsteTellendeEpisode.Id;
        rad["SisteTellendeEpisode_Id"] = opphold.SisteTellendeEpisode == null
            ? DBNull.Value
            : opphold.SisteTellendeEpisode.Id;
        rad["Hovedepisode_Id"] = opphold.Hovedepisode == null ? DBNull.Value : opphold.Hovedepisode.Id;

        rad["TilSted"] = opphold.TilSted.HasValue ? opphold.TilSted : DBNull.Value;

        rad["ErSærfinansiert"] = opphold.ErSærfinansiert;
        rad["FørsteUtskrivningsklartidspunkt"] = opphold.FørsteUtskrivningsklartidspunkt.HasValue
            ? opphold.FørsteUtskrivningsklartidspunkt.Value
            : DBNull.Value;
        rad["ErPHVEllerTSB"] = opphold.ErPHVEllerTSB;
        rad["ErLaboratorietjeneste"] = opphold.ErLaboratorietjeneste;
        rad["Omsorgsnivå"] = opphold.Omsorgsnivå;
        rad["ErUnntaksbehandlet"] = opphold.ErUnntaksbehandlet;
        rad["ErUtførtAvISFGodkjentAvdeling"] = opphold.ErUtførtAvISFGodkjentAvdeling;
        rad["Debitor"] = opphold.Debitor;
        rad["InnmåteHastegrad"] = opphold.InnmåteHastegrad.HasValue
            ? opphold.InnmåteHastegrad
            : DBNull.Value;
        rad["Aktivitetssted"] = opphold.Aktivitetssted.HasValue ? opphold.Aktivitetssted : DBNull.Value;
        rad["EOCRegler"] = opphold.EOCRegler == null ? DBNull.Value : opphold.EOCRegler;
        rad["Kontakttype"] = opphold.Kontakttype.HasValue ? opphold.Kontakttype : DBNull.Value;
        rad["HarUtDatoTidInnsattAvSYLAVEL"] = opphold.HarUtDatoTidInnsattAvSYLAVEL.HasValue
            ? opphold.HarUtDatoTidInnsattAvSYLAVEL
            : DBNull.Value;
        rad["HarInnDatoTidInnsattAvSYLAVEL"] = opphold.HarInnDatoTidInnsattAvSYLAVEL.HasValue
            ? opphold.HarInnDatoTidInnsattAvSYLAVEL
            : DBNull.Value;
        rad["UtDatoTidInnsattAvSYLAVEL"] = opphold.UtDatoTidInnsattAvSYLAVEL.HasValue
            ? opphold.UtDatoTidInnsattAvSYLAVEL
            : DBNull.Value;
        rad["InnDatoTidInnsattAvSYLAVEL"] = opphold.InnDatoTidInnsattAvSYLAVEL.HasValue
            ? opphold.InnDatoTidInnsattAvSYLAVEL
            : DBNull.Value;
        rad["LOS24TimersPerioderForAktivitetsmål"] = opphold.LOS24TimersPerioderForAktivitetsmål.HasValue
            ? opphold.LOS24TimersPerioderForAktivitetsmål
            : DBNull.Value;

        // Only after this call does the row belong to tabell, so the counter check in Lagre and
        // the later LagreTabell call see it.
        tabell.Rows.Add(rad);
    }
}

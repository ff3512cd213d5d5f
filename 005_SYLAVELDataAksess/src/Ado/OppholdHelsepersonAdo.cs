/*
 * Writes one Helseperson row for each item in every Opphold's Helsepersoner and saves the whole
 * table with a single LagreTabell call after all stays are processed. Primary keys are not taken
 * from the model. They are numbered upward from the caller's first free key, and
 * LeggTilOppholdHelsepersoner returns the next free key so that numbering continues across stays.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using SYLAVEL.Logg;
using SYLAVEL.Modell;

namespace SYLAVEL.DataAksess.Ado;

[ExcludeFromCodeCoverage]
internal class OppholdHelsepersonAdo : AdoBase
{
    private readonly ISylavelLogger _logger;

    internal OppholdHelsepersonAdo(ISylavelLogger logger)
    {
        _logger = logger;
    }

    /// <summary>
    /// For example, starting at 100, a stay with two entries gets Ids 100 and 101, and a following
    /// stay with a null list adds nothing and leaves the next key at 102. The caller must pass a
    /// key that no stored row already uses. The final key is not returned to the caller.
    /// </summary>
    internal void Lagre(IEnumerable<Opphold> oppholdsListe, long førsteLedigePrimærnøkkelHelseperson)
    {
        var sw = Stopwatch.StartNew();
        _logger.Info("Lagrer tabell Opphold.Helseperson");

        using (var tabell = LagOppholdHelsepersonTabell())
        {
            var nestePrimærnøkkel = førsteLedigePrimærnøkkelHelseperson;
            foreach (var r in oppholdsListe)
            {
                nestePrimærnøkkel = LeggTilOppholdHelsepersoner(tabell, nestePrimærnøkkel, r.Id,
                    r.Helsepersoner);
            }

            LagreTabell(tabell);
        }

        sw.Stop();
        _logger.Info("Lagringstid for Opphold.Helseperson: " + sw.Elapsed);
    }

    private DataTable LagOppholdHelsepersonTabell()
    {
        var tabell = new DataTable("Helseperson");

        var søylePrimærnøkkel = new DataColumn("Id")
        {
            DataType = Type.GetType("System.Int64")
        };
        tabell.Columns.Add(søylePrimærnøkkel);

        var søyleUtførendeHelsepersonell = new DataColumn("UtførendeHelsepersonell")
        {
            DataType = Type.GetType("System.Int32")
        };
        tabell.Columns.Add(søyleUtførendeHelsepersonell);

        var søyleOpphavEpisodeId = new DataColumn("OpphavEpisode_Id")
        {
            DataType = Type.GetType("System.Int64"),
            AllowDBNull = true
        };
        tabell.Columns.Add(søyleOpphavEpisodeId);

        var søyleOpphold = new DataColumn("Opphold_Id")
        {
            DataType = Type.GetType("System.Int64")
        };
        tabell.Columns.Add(søyleOpphold);

        return tabell;
    }

    /// <summary>
    /// Returns the key following the last one written. A null list returns id unchanged, and an
    /// empty list gives the same result.
    /// </summary>
    private long LeggTilOppholdHelsepersoner(DataTable tabell, long id, long oppholdId,
        IEnumerable<Modell.Helseperson> helsepersoner)
    {
        if (helsepersoner == null)
        {
            return id;
        }

        foreach (var p in helsepersoner)
        {
            var rad = tabell.NewRow();

            // The postfix increment stores the current key and then advances it, so the returned
            // id ends one past the last row's Id.
            rad["Id"] = id++;
            rad["Opphold_Id"] = oppholdId;
            rad["UtførendeHelsepersonell"] = p.UtførendeHelsepersonell;
            rad["OpphavEpisode_Id"] = p.OpphavEpisode == null ? DBNull.Value : p.OpphavEpisode.Id;

            tabell.Rows.Add(rad);
        }

        return id;
    }
}

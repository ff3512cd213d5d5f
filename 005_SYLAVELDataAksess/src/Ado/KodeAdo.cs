/*
 * Writes the Kode rows that belong to tilstander and prosedyrer, with primary keys assigned in
 * code rather than by the database. Each Lagre overload starts its counters at the first free key
 * values supplied by the caller and walks the owners in a fixed order. LeggTilKoder emits one row
 * per code, with the next Kode Id and the owner key, and returns the next unused Kode Id. The
 * filled table goes to LagreTabell from AdoBase in one call.
 */
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using SYLAVEL.Logg;
using SYLAVEL.Modell;

namespace SYLAVEL.DataAksess.Ado;

[ExcludeFromCodeCoverage]
internal class KodeAdo(ISylavelLogger logger) : AdoBase
{
    private readonly ISylavelLogger _logger = logger;

    /// <summary>
    /// For each opphold, tilstander are handled before prosedyrer, and kodeId keeps running across
    /// both and across opphold. The tilstand and prosedyre counters advance once per owner even
    /// when that owner has no codes. So the n-th tilstand visited, counting from 0, is paired with
    /// førsteLedigePrimærnøkkelTilstand + n.
    /// </summary>
    internal void Lagre(
        IEnumerable<Opphold> oppholdsListe,
        long førsteLedigePrimærnøkkelKode,
        long førsteLedigePrimærnøkkelTilstand,
        long førsteLedigePrimærnøkkelProsedyre
    )
    {
        var stopwatch = Stopwatch.StartNew();

        _logger.Info("Lagrer tabell " + nameof(Opphold) + "." + nameof(Kode));

        using (var kodeTabell = LagKodeTabell())
        {
            var kodeId = førsteLedigePrimærnøkkelKode;
            var tilstandId = førsteLedigePrimærnøkkelTilstand;
            var prosedyreId = førsteLedigePrimærnøkkelProsedyre;

            foreach (var opphold in oppholdsListe)
            {
                foreach (var tilstand in opphold.Tilstander)
                {
                    // Example: kode starts at 100 and tilstand at 50. A tilstand with two codes
                    // yields Kode 100 and 101 with Tilstand_Id 50. The next tilstand, with no
                    // codes, yields no row but uses up 51. A third tilstand with one code yields
                    // Kode 102 with Tilstand_Id 52.
                    kodeId = LeggTilKoder(kodeTabell, kodeId, tilstand.Koder, null, tilstandId);
                    tilstandId++;
                }

                foreach (var prosedyre in opphold.Prosedyrer)
                {
                    kodeId = LeggTilKoder(kodeTabell, kodeId, prosedyre.Koder, prosedyreId, null);
                    prosedyreId++;
                }
            }

            LagreTabell(kodeTabell);
        }

        stopwatch.Stop();

        _logger.Info("Lagringstid for " + nameof(Opphold) + "." + nameof(Kode) + ": " + stopwatch.Elapsed);
    }

    /// <summary>
    /// Same scheme for særtjenester, which only have tilstander. SelectMany flattens all of them in
    /// list order, so tilstandId keeps advancing across særtjeneste boundaries, and every row gets
    /// DBNull for Prosedyre_Id.
    /// </summary>
    internal void Lagre(
        IList<Særtjeneste> særtjenester, 
        long førsteLedigePrimærnøkkelKode, 
        long førsteLedigePrimærnøkkelTilstand
    )
    {
        var stopwatch = Stopwatch.StartNew();

        _logger.Info(string.Format("Lagrer tabell {0}.{1}", nameof(Særtjeneste), nameof(Kode)));

        using (var kodeTabell = LagKodeTabell())
        {
            var kodeId = førsteLedigePrimærnøkkelKode;
            var tilstandId = førsteLedigePrimærnøkkelTilstand;

            foreach (var særtjenesteTilstand in særtjenester.SelectMany(særtjeneste => særtjeneste.Tilstander))
            {
                kodeId = LeggTilKoder(kodeTabell, kodeId, særtjenesteTilstand.Koder, null, tilstandId);
                tilstandId++;
            }

            LagreTabell(kodeTabell);
        }

        stopwatch.Stop();

        _logger.Info(string.Format("Lagringstid for {0}.{1}: {2}", nameof(Særtjeneste), nameof(Kode), stopwatch.Elapsed));
    }

    /// <summary>
    /// Prosedyre_Id and Tilstand_Id are named here with a literal "_Id" and in LeggTilKoder with
    /// nameof(...Id); both give the same text. Those two columns keep AllowDBNull's default of
    /// true, which is what lets the unused owner key be DBNull.
    /// </summary>
    private DataTable LagKodeTabell()
    {
        var kodeTabell = new DataTable(nameof(Kode));

        var idKolonne = new DataColumn(nameof(Kode.Id)){ DataType = Type.GetType("System.Int64")};
        kodeTabell.Columns.Add(idKolonne);

        var kodeNrKolonne = new DataColumn(nameof(Kode.KodeNr)){ DataType = Type.GetType("System.Int32")};
        kodeTabell.Columns.Add(kodeNrKolonne);

        var verdiKolonne = new DataColumn(nameof(Kode.Verdi)){ DataType = Type.GetType("System.String"), AllowDBNull = true};
        kodeTabell.Columns.Add(verdiKolonne);

        var kodeverkKolonne = new DataColumn(nameof(Kode.Kodeverk)){ DataType = Type.GetType("System.String"), AllowDBNull = true};
        kodeTabell.Columns.Add(kodeverkKolonne);

        var prosedyreKolonne = new DataColumn(nameof(Kode.Prosedyre) + "_Id"){ DataType = Type.GetType("System.Int64")};
        kodeTabell.Columns.Add(prosedyreKolonne);

        var tilstandKolonne = new DataColumn(nameof(Kode.Tilstand) + "_Id"){ DataType = Type.GetType("System.Int64")};
        kodeTabell.Columns.Add(tilstandKolonne);

        return kodeTabell;
    }

    private long LeggTilKoder(
        DataTable tabell, 
        long kodeId, 
        IEnumerable<Kode> koder, 
        long? prosedyreId, 
        long? tilstandId
    )
    {
        foreach (var kode in koder)
        {
            var row = tabell.NewRow();
            // Post-increment: the row gets the current value and then kodeId moves on. The
            // returned value is therefore one past the last key used, or the input unchanged when
            // koder is empty.
            row[nameof(Kode.Id)] = kodeId++;
            row[nameof(Kode.KodeNr)] = kode.KodeNr;
            row[nameof(Kode.Verdi)] = kode.Verdi;
            // A null Kodeverk becomes DBNull, whereas Verdi above is assigned without that
            // conversion.
            row[nameof(Kode.Kodeverk)] = kode.Kodeverk ?? (object)DBNull.Value;
            row[nameof(Kode.Prosedyre) + "_" + nameof(Kode.Prosedyre.Id)] = prosedyreId.HasValue ? prosedyreId.Value : DBNull.Value;
            row[nameof(Kode.Tilstand) + "_" + nameof(Kode.Tilstand.Id)] = tilstandId.HasValue ? tilstandId.Value : DBNull.Value;

            tabell.Rows.Add(row);
        }

        return kodeId;
    }
}

/*
 * Writes unit-and-DRG combinations to the EnhetOgDRGKombinasjoner table in three steps: build,
 * fill and bulk copy. LagEnhetOgDRGTabell creates a three-column DataTable, and LeggTilEnhetOgDRG
 * turns each list item into a row with an Id counted from 1. LagreTabell then saves it with those
 * Ids kept.
 */
using System.Data;
using System.Diagnostics.CodeAnalysis;
using SYLAVEL.Logg;
using SYLAVEL.Modell.Konfigurasjon;

namespace SYLAVEL.DataAksess.Ado
{
    [ExcludeFromCodeCoverage]
    internal class EnhetOgDRGKombinasjonerAdo : AdoBase
    {
        private readonly ISylavelLogger _logger;

        internal EnhetOgDRGKombinasjonerAdo(ISylavelLogger logger)
        {
            _logger = logger;
        }

        internal void Lagre(IList<EnhetOgDRGKombinasjoner> enhetOgDRGListe)
        {
            var stopWatch = System.Diagnostics.Stopwatch.StartNew();
            _logger.Info("Lagrer tabell EnhetOgDRGKombinasjoner");

            long enhetOgDRGId = 1;

            using var enhetOgDRGTabell = LagEnhetOgDRGTabell();

            // The fold's final value, one past the last Id, is not used. An empty list leaves the
            // table empty.
            enhetOgDRGListe.Aggregate(enhetOgDRGId, (current, enhetOgDRG) => LeggTilEnhetOgDRG(enhetOgDRGTabell, current, enhetOgDRG));

            LagreTabell(enhetOgDRGTabell);

            stopWatch.Stop();
            _logger.Info("Lagringstid for EnhetOgDRGKombinasjoner: " + stopWatch.Elapsed);
        }

        private DataTable LagEnhetOgDRGTabell()
        {
            var tabell = new DataTable("EnhetOgDRGKombinasjoner");
            var idKolonne = new DataColumn("Id") { DataType = Type.GetType("System.Int64") };
            tabell.Columns.Add(idKolonne);

            var drgTjenestetypeKolonne = new DataColumn{ColumnName = "DRGTjenestetype", DataType = Type.GetType("System.String"), AllowDBNull = true};
            tabell.Columns.Add(drgTjenestetypeKolonne);

            var OrganisasjonsnummerKolonne = new DataColumn { ColumnName = "Organisasjonsnummer", DataType = System.Type.GetType("System.String"), AllowDBNull = true };
            tabell.Columns.Add(OrganisasjonsnummerKolonne);

            return tabell;
        }

        private long LeggTilEnhetOgDRG(DataTable tabell, long enhetOgDRGId, EnhetOgDRGKombinasjoner enhetOgDRG)
        {
            var enhetOgDRGRad = tabell.NewRow();
            // The row takes the current id and the incremented one goes back to Aggregate. For
            // example, id 5 is stored and 6 is returned.
            enhetOgDRGRad["Id"] = enhetOgDRGId++;

            // Both text fields turn null into DBNull, to match the nullable columns declared in
            // LagEnhetOgDRGTabell.
            enhetOgDRGRad["DRGTjenestetype"] = enhetOgDRG.DRGTjenestetype ?? (object)DBNull.Value;
            enhetOgDRGRad["Organisasjonsnummer"] = enhetOgDRG.Organisasjonsnummer ?? (object)DBNull.Value;

            tabell.Rows.Add(enhetOgDRGRad);

            return enhetOgDRGId;
        }
    }
}

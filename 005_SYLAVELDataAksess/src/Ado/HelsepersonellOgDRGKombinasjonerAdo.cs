/*
 * Saves pairings of health personnel category and DRG code to the HelsepersonellOgDRGKombinasjoner
 * table. Lagre gets a three-column DataTable from LagHelsepersonellOgDRGTabell and adds one row
 * per pairing with an Id counted from 1. LagreTabell then bulk-copies the table with those Ids
 * kept, and the logger records the elapsed time.
 */
using System.Data;
using System.Diagnostics.CodeAnalysis;
using SYLAVEL.Logg;
using SYLAVEL.Modell.Konfigurasjon;

namespace SYLAVEL.DataAksess.Ado
{
    [ExcludeFromCodeCoverage]
    internal class HelsepersonellOgDRGKombinasjonerAdo : AdoBase
    {
        private readonly ISylavelLogger _logger;

        internal HelsepersonellOgDRGKombinasjonerAdo(ISylavelLogger logger)
        {
            _logger = logger;
        }

        internal void Lagre(IList<HelsepersonellOgDRGKombinasjoner> helsepersonellOgDRGListe)
        {
            var stopWatch = System.Diagnostics.Stopwatch.StartNew();
            _logger.Info("Lagrer tabell HelsepersonellOgDRGKombinasjoner");

            long helsepersonellOgDRGId = 1;

            using var helsepersonellOgDRGTabell = LagHelsepersonellOgDRGTabell();

            // Each call to LeggTilHelsepersonellOgDRG returns the next id. Two pairings therefore
            // get Ids 1 and 2.
            helsepersonellOgDRGListe.Aggregate(helsepersonellOgDRGId, (current, helsepersonellOgDrg) => LeggTilHelsepersonellOgDRG(helsepersonellOgDRGTabell, current, helsepersonellOgDrg));
   
            LagreTabell(helsepersonellOgDRGTabell);
            
            stopWatch.Stop();
            _logger.Info("Lagringstid for HelsepersonellOgDRGKombinasjoner: " + stopWatch.Elapsed);
        }

        private DataTable LagHelsepersonellOgDRGTabell()
        {
            var tabell = new DataTable("HelsepersonellOgDRGKombinasjoner");
            var idKolonne = new DataColumn("Id") { DataType = Type.GetType("System.Int64") };
            tabell.Columns.Add(idKolonne);

            var drgKodeKolonne = new DataColumn { ColumnName = "DRGKode", DataType = System.Type.GetType("System.String"), AllowDBNull = true };
            tabell.Columns.Add(drgKodeKolonne);

            // Unlike DRGKode, this column doesn't set AllowDBNull, and its value is copied with no
            // DBNull substitution.
            var helsepersonellkategoriKolonne = new DataColumn { ColumnName = "Helsepersonellkategori", DataType = System.Type.GetType("System.String") };
            tabell.Columns.Add(helsepersonellkategoriKolonne);

            return tabell;
        }

        private long LeggTilHelsepersonellOgDRG(DataTable tabell, long helsepersonellOgDRGId, HelsepersonellOgDRGKombinasjoner helsepersonellOgDrg)
        {
            var helsepersonellOgDRGRad = tabell.NewRow();
            helsepersonellOgDRGRad["Id"] = helsepersonellOgDRGId++;

            // A null DRGKode is written as DBNull, which the nullable DRGKode column accepts.
            helsepersonellOgDRGRad["DRGKode"] = helsepersonellOgDrg.DRGKode ?? (object)DBNull.Value;
            helsepersonellOgDRGRad["Helsepersonellkategori"] = helsepersonellOgDrg.Helsepersonellkategori;

            tabell.Rows.Add(helsepersonellOgDRGRad);

            return helsepersonellOgDRGId;
        }
    }
}

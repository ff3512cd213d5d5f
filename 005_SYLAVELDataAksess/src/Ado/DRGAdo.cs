/*
 * Saves a list of DRG entries to the DRG table. Lagre builds an empty DataTable with the columns
 * from LagDRGTabell and folds the list into rows with LeggTilDRG. It then hands the table to the
 * base class's LagreTabell, whose bulk copy keeps the numbered Ids. Ids are assigned here, from 1
 * in list order, not by the database. The logger records the start and the elapsed time of the
 * whole save.
 */
using System.Data;
using System.Diagnostics.CodeAnalysis;
using SYLAVEL.Logg;
using SYLAVEL.Modell.Konfigurasjon;

namespace SYLAVEL.DataAksess.Ado
{
    [ExcludeFromCodeCoverage]
    internal class DRGAdo : AdoBase
    {
        private readonly ISylavelLogger _logger;

        internal DRGAdo(ISylavelLogger logger)
        {
            _logger = logger;
        }
        internal void Lagre(List<DRG> drgListe)
        {
            var stopWatch = System.Diagnostics.Stopwatch.StartNew();
            _logger.Info("Lagrer tabell DRG");

            long drgId = 1;

            using var drgTabell = LagDRGTabell();

            // Aggregate threads the running id through LeggTilDRG, which returns the next id. For
            // example, three entries get Ids 1, 2 and 3, and the fold ends at 4, which is
            // discarded. An empty list adds no rows.
            drgListe.Aggregate(drgId, (current, drg) => LeggTilDRG(drgTabell, current, drg));

            // After this call the table holds no rows, because the bulk copy clears it.
            LagreTabell(drgTabell);

            stopWatch.Stop();
            _logger.Info("Lagringstid for DRG: " + stopWatch.Elapsed);
        }

        /// <summary>
        /// Column names must match the destination DRG table, since the bulk copy maps columns by
        /// name.
        /// </summary>
        private DataTable LagDRGTabell()
        {
            var tabell = new DataTable("DRG");
            var idKolonne = new DataColumn("Id") { DataType = System.Type.GetType("System.Int64") };
            tabell.Columns.Add(idKolonne);

            var drgKodeKolonne = new DataColumn { ColumnName = "DRGKode", DataType = System.Type.GetType("System.String"), AllowDBNull = true };
            tabell.Columns.Add(drgKodeKolonne);

            var drgNavnKolonne = new DataColumn { ColumnName = "DRGNavn", DataType = System.Type.GetType("System.String"), AllowDBNull = true };
            tabell.Columns.Add(drgNavnKolonne);

            var drgKostnadsvektKolonne = new DataColumn { ColumnName = "Kostnadsvekt", DataType = System.Type.GetType("System.Decimal") };
            tabell.Columns.Add(drgKostnadsvektKolonne);

            var drgTrimpunktOversteKolonne = new DataColumn { ColumnName = "TrimpunktØvre", DataType = System.Type.GetType("System.Int32") };
            tabell.Columns.Add(drgTrimpunktOversteKolonne);

            var drgDrgBasispoengKolonne = new DataColumn { ColumnName = "DRGBasispoeng", DataType = System.Type.GetType("System.Decimal") };
            tabell.Columns.Add(drgDrgBasispoengKolonne);

            var drgHDGKodeKolonne = new DataColumn { ColumnName = "HDGKode", DataType = System.Type.GetType("System.Int32") };
            tabell.Columns.Add(drgHDGKodeKolonne);

            var drgErGyldigForSekundaerRehabilitering = new DataColumn { ColumnName = "ErGyldigForSekundærRehabilitering", DataType = System.Type.GetType("System.Boolean") };
            tabell.Columns.Add(drgErGyldigForSekundaerRehabilitering);

            var drgDrgTjenestetype = new DataColumn { ColumnName = "DRGTjenestetype", DataType =  System.Type.GetType("System.String"), AllowDBNull = true };
            tabell.Columns.Add(drgDrgTjenestetype);

            var drgProsedyreinnholdsType = new DataColumn { ColumnName = "ProsedyreinnholdsType", DataType = System.Type.GetType("System.String"), AllowDBNull = true};
            tabell.Columns.Add(drgProsedyreinnholdsType);

            // This column rejects DBNull, unlike the string columns above that allow it.
            var drgErGyldigForPoengtilleggAmbulantBehandling = new DataColumn { ColumnName = "ErGyldigForPoengtilleggAmbulantBehandling", DataType = System.Type.GetType("System.Int32"), AllowDBNull = false };
            tabell.Columns.Add(drgErGyldigForPoengtilleggAmbulantBehandling);

            return tabell;
        }

        private long LeggTilDRG(DataTable tabell, long drgId, DRG drg)
        {
            var drgTabellRad = tabell.NewRow();
            // The post-increment stores the current id in the row and leaves the next value to be
            // returned to the fold.
            drgTabellRad["Id"] = drgId++;

            drgTabellRad["DRGKode"] = drg.DRGKode;
            drgTabellRad["DRGNavn"] = drg.DRGNavn;
            drgTabellRad["Kostnadsvekt"] = drg.Kostnadsvekt;
            drgTabellRad["TrimpunktØvre"] = drg.TrimpunktØvre;
            drgTabellRad["DRGBasispoeng"] = drg.DRGBasispoeng;
            drgTabellRad["HDGKode"] = drg.HDGKode;
            drgTabellRad["ErGyldigForSekundærRehabilitering"] = drg.ErGyldigForSekundærRehabilitering;
            drgTabellRad["DRGTjenestetype"] = drg.DRGTjenestetype;
            // A null ProsedyreinnholdsType is written as DBNull, so the column gets a database
            // null.
            drgTabellRad["ProsedyreinnholdsType"] = drg.ProsedyreinnholdsType ?? (object)DBNull.Value;
            drgTabellRad["ErGyldigForPoengtilleggAmbulantBehandling"] = drg.ErGyldigForPoengtilleggAmbulantBehandling;
            
            tabell.Rows.Add(drgTabellRad);

            return drgId;
        }
    }
}

/*
 * Writes a list of STG configuration entries into a DataTable named STG, numbering the rows with
 * Ids that start at 1 and follow list order, then hands the table to the inherited LagreTabell in
 * one call and logs the time taken.
 */
using System.Data;
using SYLAVEL.Logg;
using System.Linq;
using SYLAVEL.Model.Konfigurasjon;
using System.Diagnostics;

namespace SYLAVEL.Støtteklient.Ado
{
    internal class STGAdo : AdoBase
    {
        private readonly ILogger _logger;

        internal STGAdo(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// The Ids are assigned here rather than taken from the entries, so they start again at 1
        /// on every call.
        /// </summary>
        internal void Lagre(System.Collections.Generic.IList<STG> stgListe)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();

            _logger.Info("Lagrer tabell STG");

            long stgId = 1;

            using (DataTable stgTabell = LagSTGTabell())
            {
                // Aggregate carries the next Id along: starting from the seed 1, each LeggTilSTG
                // call writes the current value and returns the value plus one. Three entries get
                // Ids 1, 2 and 3, and the returned 4 is discarded. stgId itself stays 1. An empty
                // list adds no rows, but LagreTabell still runs.
                stgListe.Aggregate(stgId, (current, stg) => LeggTilSTG(stgTabell, current, stg));
                LagreTabell(stgTabell);
            }

            stopwatch.Stop();

            _logger.Info("Lagringstid for STG: " + stopwatch.Elapsed);
        }

        /// <summary>
        /// Column names must match the indexers in LeggTilSTG. HDGKode, STGBasispoeng and
        /// STGGruppeKode keep the DataColumn default, which allows DBNull, although the mapping
        /// always sets them.
        /// </summary>
        private DataTable LagSTGTabell()
        {
            DataTable stgTabell = new DataTable("STG");

            DataColumn column = new DataColumn("Id") { DataType = System.Type.GetType("System.Int64") };
            stgTabell.Columns.Add(column);

            column = new DataColumn("STGKode") { DataType = System.Type.GetType("System.String"), AllowDBNull = true };
            stgTabell.Columns.Add(column);

            column = new DataColumn("STGNavn") { DataType = System.Type.GetType("System.String"), AllowDBNull = true };
            stgTabell.Columns.Add(column);

            column = new DataColumn("Periode") { DataType = System.Type.GetType("System.String"), AllowDBNull = true };
            stgTabell.Columns.Add(column);

            column = new DataColumn("HDGKode") { DataType = System.Type.GetType("System.Int32") };
            stgTabell.Columns.Add(column);

            column = new DataColumn("STGBasispoeng") { DataType = System.Type.GetType("System.Decimal") };
            stgTabell.Columns.Add(column);

            column = new DataColumn("STGGruppeKode") { DataType = System.Type.GetType("System.Int32") };
            stgTabell.Columns.Add(column);

            column = new DataColumn("STGGruppeNavn") { DataType = System.Type.GetType("System.String"), AllowDBNull = true };
            stgTabell.Columns.Add(column);

            return stgTabell;
        }

        /// <summary>
        /// Returns the Id for the next entry, so the caller can thread the numbering through
        /// Aggregate.
        /// </summary>
        private long LeggTilSTG(DataTable tabell, long stgId, STG stg)
        {
            DataRow tabellRad = tabell.NewRow();

            // The post-increment stores the value before the increment; the incremented value is
            // what gets returned.
            tabellRad["Id"] = stgId++;
            // Null strings become DBNull, which these columns explicitly allow.
            tabellRad["STGKode"] = (object)stg.STGKode ?? System.DBNull.Value;
            tabellRad["STGNavn"] = (object)stg.STGNavn ?? System.DBNull.Value;
            tabellRad["Periode"] = (object)stg.Periode ?? System.DBNull.Value;
            // The numeric values are copied as they are, with no DBNull mapping.
            tabellRad["HDGKode"] = stg.HDGKode;
            tabellRad["STGBasispoeng"] = stg.STGBasispoeng;
            tabellRad["STGGruppeKode"] = stg.STGGruppeKode;
            tabellRad["STGGruppeNavn"] = (object)stg.STGGruppeNavn ?? System.DBNull.Value;

            tabell.Rows.Add(tabellRad);

            return stgId;
        }
    }
}

/*
 * Writes a list of TFG configuration entries into a DataTable named TFG, numbering the rows from 1
 * in list order, then hands the table to the inherited LagreTabell in one call and logs the time
 * taken.
 */
using System.Data;
using SYLAVEL.Logg;
using System.Linq;
using SYLAVEL.Model.Konfigurasjon;
using System.Diagnostics;

namespace SYLAVEL.Støtteklient.Ado
{
    internal class TFGAdo : AdoBase
    {
        private readonly ILogger _logger;

        internal TFGAdo(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// The Ids are generated here and restart at 1 on each call, whatever the entries contain.
        /// </summary>
        internal void Lagre(System.Collections.Generic.IList<TFG> tfgListe)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();

            _logger.Info("Lagrer tabell TFG");

            long tfgId = 1;

            using (DataTable tfgTabell = LagTFGTabell())
            {
                // The Aggregate seed is 1, and each LeggTilTFG call writes the current Id and
                // returns the next. Two entries get 1 and 2, and the returned 3 is discarded. An
                // empty list still leads to a LagreTabell call with no rows.
                tfgListe.Aggregate(tfgId, (current, tfg) => LeggTilTFG(tfgTabell, current, tfg));
                LagreTabell(tfgTabell);
            }

            stopwatch.Stop();

            _logger.Info("Lagringstid for TFG: " + stopwatch.Elapsed);
        }

        /// <summary>
        /// Column names must match the indexers in LeggTilTFG. The numeric columns keep the default
        /// that allows DBNull.
        /// </summary>
        private DataTable LagTFGTabell()
        {
            DataTable tfgTabell = new DataTable("TFG");

            DataColumn column = new DataColumn("Id") { DataType = System.Type.GetType("System.Int64") };
            tfgTabell.Columns.Add(column);

            column = new DataColumn("TFGKode") { DataType = System.Type.GetType("System.String"), AllowDBNull = true };
            tfgTabell.Columns.Add(column);

            column = new DataColumn("TFGNavn") { DataType = System.Type.GetType("System.String"), AllowDBNull = true };
            tfgTabell.Columns.Add(column);

            column = new DataColumn("Periode") { DataType = System.Type.GetType("System.String"), AllowDBNull = true };
            tfgTabell.Columns.Add(column);

            column = new DataColumn("HDGKode") { DataType = System.Type.GetType("System.Int32") };
            tfgTabell.Columns.Add(column);

            column = new DataColumn("TFGBasispoeng") { DataType = System.Type.GetType("System.Decimal") };
            tfgTabell.Columns.Add(column);

            column = new DataColumn("Kostnadsvekt") { DataType = System.Type.GetType("System.Decimal") };
            tfgTabell.Columns.Add(column);

            return tfgTabell;
        }

        /// <summary>
        /// Returns tfgId plus one, so Aggregate passes the next number on to the following entry.
        /// </summary>
        private long LeggTilTFG(DataTable tabell, long tfgId, TFG tfg)
        {
            DataRow tabellRad = tabell.NewRow();

            // The row gets the value before the increment.
            tabellRad["Id"] = tfgId++;
            // Null strings are stored as DBNull; TFGBasispoeng and Kostnadsvekt are copied
            // directly.
            tabellRad["TFGKode"] = (object)tfg.TFGKode ?? System.DBNull.Value;
            tabellRad["TFGNavn"] = (object)tfg.TFGNavn ?? System.DBNull.Value;
            tabellRad["Periode"] = (object)tfg.Periode ?? System.DBNull.Value;
            tabellRad["HDGKode"] = tfg.HDGKode;
            tabellRad["TFGBasispoeng"] = tfg.TFGBasispoeng;
            tabellRad["Kostnadsvekt"] = tfg.Kostnadsvekt;

            tabell.Rows.Add(tabellRad);

            return tfgId;
        }
    }
}

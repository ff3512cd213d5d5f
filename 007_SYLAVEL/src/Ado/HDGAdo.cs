/*
 * Writes the HDG list to the HDG table. Each code and name becomes one row with an Id numbered
 * from 1 in list order, bulk-inserted through LagreTabell, and the time taken is logged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Ado
{
	/// <summary>
	/// Summary description for HDGAdo.
	/// </summary>
	internal class HDGAdo : AdoBase
    {
        private readonly ILogger _logger;

        internal HDGAdo(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Lagrer alle data til databasen.
        /// </summary>
        internal void Lagre(IList<HDG> hdgListe)
        {
            var sw = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell HDG");

            long hdgId = 1;
            using (DataTable hdgTabell = LagHDGTabell())
            {
                // Ids run 1, 2, 3 and onward in list order, because each LeggTilHDG call returns
                // the value after the one it used.
                hdgListe.Aggregate(hdgId, (current, hdg) => LeggTilHDG(hdgTabell, current, hdg));
                LagreTabell(hdgTabell);
            }
            sw.Stop();
            _logger.Info("Lagringstid for HDG: " + sw.Elapsed);
        }

        #region Lag DataTable
        private DataTable LagHDGTabell()
        {
            var hdg = new DataTable("HDG");

            var idColumn = new DataColumn("Id") { DataType = Type.GetType("System.Int64") };
            hdg.Columns.Add(idColumn);

            var hdgKodeColumn = new DataColumn("HDGKode") { DataType = Type.GetType("System.Int32") };
            hdg.Columns.Add(hdgKodeColumn);

            var hdgNavnColumn = new DataColumn("HDGNavn") { DataType = Type.GetType("System.String"), AllowDBNull = true };
            hdg.Columns.Add(hdgNavnColumn);

            return hdg;
        }

        private long LeggTilHDG(DataTable tabell, long hdgId, HDG hdg)
        {
            var row = tabell.NewRow();
            row["Id"] = hdgId++;
            row["HDGKode"] = hdg.HDGKode;
            // A null name becomes DBNull so the column gets SQL NULL.
            row["HDGNavn"] = hdg.HDGNavn ?? (object)DBNull.Value;
            tabell.Rows.Add(row);

            return hdgId;
        }
        #endregion
    }
}

/*
 * Writes the STG list to the STG table. Each entry contributes its code, name, period, HDG code,
 * base points and group. Rows get Ids counted from 1 in list order and are bulk-inserted through
 * LagreTabell, and the elapsed time is logged.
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
    /// Summary description for STGAdo.
    /// </summary>
    internal class STGAdo : AdoBase
    {
        private readonly ILogger _logger;

        internal STGAdo(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Lagrer alle data til databasen.
        /// </summary>
        internal void Lagre(IList<STG> stgListe)
        {
            var sw = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell STG");

            long stgId = 1;
            using (DataTable stgTabell = LagSTGTabell())
            {
                // Each LeggTilSTG call returns the Id after the one it used, so a list of three
                // entries yields rows 1, 2 and 3. An empty list writes no rows.
                stgListe.Aggregate(stgId, (current, stg) => LeggTilSTG(stgTabell, current, stg));
                LagreTabell(stgTabell);
            }
            sw.Stop();
            _logger.Info("Lagringstid for STG: " + sw.Elapsed);
        }

        #region Lag DataTable
        private DataTable LagSTGTabell()
        {
            // The table name is the destination table, and each column name must exist in it,
            // because LagreTabell maps columns by name.
            var stg = new DataTable("STG");

            var idColumn = new DataColumn("Id") { DataType = Type.GetType("System.Int64") };
            stg.Columns.Add(idColumn);

            var stgKodeColumn = new DataColumn("STGKode") { DataType = Type.GetType("System.String"), AllowDBNull = true };
            stg.Columns.Add(stgKodeColumn);

            var stgNavnColumn = new DataColumn("STGNavn") { DataType = Type.GetType("System.String"), AllowDBNull = true };
            stg.Columns.Add(stgNavnColumn);

            var stgPeriodeColumn = new DataColumn("Periode") { DataType = Type.GetType("System.String"), AllowDBNull = true };
            stg.Columns.Add(stgPeriodeColumn);

            var hdgKodeColumn = new DataColumn("HDGKode") { DataType = Type.GetType("System.Int32") };
            stg.Columns.Add(hdgKodeColumn);

            var stgPoengColumn = new DataColumn("STGBasispoeng") { DataType = Type.GetType("System.Decimal") };
            stg.Columns.Add(stgPoengColumn);

            var stgGruppeKodeColumn = new DataColumn("STGGruppeKode") { DataType = Type.GetType("System.Int32") };
            stg.Columns.Add(stgGruppeKodeColumn);

            var stgGruppeNavnColumn = new DataColumn("STGGruppeNavn") { DataType = Type.GetType("System.String"), AllowDBNull = true };
            stg.Columns.Add(stgGruppeNavnColumn);

            return stg;
        }

        private long LeggTilSTG(DataTable tabell, long stgId, STG stg)
        {
            var row = tabell.NewRow();
            row["Id"] = stgId++;
            // Each nullable string (STGKode, STGNavn, Periode, STGGruppeNavn) falls back to DBNull
            // so the column receives SQL NULL.
            row["STGKode"] = stg.STGKode ?? (object)DBNull.Value;
            row["STGNavn"] = stg.STGNavn ?? (object)DBNull.Value;
            row["Periode"] = stg.Periode ?? (object)DBNull.Value;
            // HDGKode, STGBasispoeng and STGGruppeKode are copied directly into their Int32 and
            // Decimal columns.
            row["HDGKode"] = stg.HDGKode;
            row["STGBasispoeng"] = stg.STGBasispoeng;
            row["STGGruppeKode"] = stg.STGGruppeKode;
            row["STGGruppeNavn"] = stg.STGGruppeNavn ?? (object)DBNull.Value;
            tabell.Rows.Add(row);

            return stgId;
        }
        #endregion
    }
}

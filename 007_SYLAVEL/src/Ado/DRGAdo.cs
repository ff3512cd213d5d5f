/*
 * Writes a list of DRG entries to the DRG table. Lagre builds a DataTable whose columns mirror the
 * destination, adds one row per entry with an Id counted from 1 in list order, and hands the table
 * to the base class bulk insert. The injected logger records the start and the elapsed time.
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
    /// Summary description for DRGAdo.
    /// </summary>
    internal class DRGAdo : AdoBase
    {
        private readonly ILogger _logger;

        internal DRGAdo(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Lagrer alle data til databasen.
        /// </summary>
        internal void Lagre(List<DRG> drgListe)
        {
            var sw = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell DRG");
            long drgId = 1;
            using (DataTable drgTabell = LagDRGTabell())
            {
                // Aggregate threads the next Id through the rows: the seed 1 goes to the first
                // entry and each call returns the Id for the one after. Three entries get Ids 1, 2
                // and 3, and the final value 4 is discarded. An empty list adds no rows, and a
                // null list makes Aggregate throw before anything is written.
                drgListe.Aggregate(drgId, (current, drg) => LeggTilDRG(drgTabell, current, drg));
                // LagreTabell empties drgTabell after writing, before the using block disposes it.
                LagreTabell(drgTabell);
            }
            sw.Stop();
            _logger.Info("Lagringstid for DRG: " + sw.Elapsed);
        }

        #region Lag DataTable

        private DataTable LagDRGTabell()
        {
            // The table name and column names must match the database table, because LagreTabell
            // uses them as the destination and as the column mappings.
            var drg = new DataTable("DRG");
            var idColumn = new DataColumn("Id") { DataType = Type.GetType("System.Int64") };
            drg.Columns.Add(idColumn);

            var drgKodeColumn = new DataColumn("DRGKode") { DataType = Type.GetType("System.String"), AllowDBNull = true };
            drg.Columns.Add(drgKodeColumn);

            var drgNavnColumn = new DataColumn("DRGNavn") { DataType = Type.GetType("System.String"), AllowDBNull = true };
            drg.Columns.Add(drgNavnColumn);

            var kostnadsvektColumn = new DataColumn("Kostnadsvekt") { DataType = Type.GetType("System.Decimal") };
            drg.Columns.Add(kostnadsvektColumn);

            var trimpunktØvreColumn = new DataColumn("TrimpunktØvre") { DataType = Type.GetType("System.Int32") };
            drg.Columns.Add(trimpunktØvreColumn);

            var drgPoengColumn = new DataColumn("DRGBasispoeng") { DataType = Type.GetType("System.Decimal") };
            drg.Columns.Add(drgPoengColumn);

            var hdgKodeColumn = new DataColumn("HDGKode") { DataType = Type.GetType("System.Int32") };
            drg.Columns.Add(hdgKodeColumn);

            var erGyldigForSekundærRehabiliteringColumn = new DataColumn("ErGyldigForSekundærRehabilitering") { DataType = Type.GetType("System.Boolean") };
            drg.Columns.Add(erGyldigForSekundærRehabiliteringColumn);

            var drgTjenestetypeColumn = new DataColumn("DRGTjenestetype") { DataType = Type.GetType("System.String"), AllowDBNull = true };
            drg.Columns.Add(drgTjenestetypeColumn);

            return drg;
        }

        private long LeggTilDRG(DataTable tabell, long drgId, DRG drg)
        {
            var row = tabell.NewRow();
            // Post-increment stores the current Id in the row and leaves the next one in drgId as
            // the return value.
            row["Id"] = drgId++;
            row["DRGKode"] = drg.DRGKode;
            row["DRGNavn"] = drg.DRGNavn;
            row["Kostnadsvekt"] = drg.Kostnadsvekt;
            row["TrimpunktØvre"] = drg.TrimpunktØvre;
            row["DRGBasispoeng"] = drg.DRGBasispoeng;
            row["HDGKode"] = drg.HDGKode;
            row["ErGyldigForSekundærRehabilitering"] = drg.ErGyldigForSekundærRehabilitering;
            row["DRGTjenestetype"] = drg.DRGTjenestetype;

            tabell.Rows.Add(row);

            return drgId;
        }
        #endregion
    }
}

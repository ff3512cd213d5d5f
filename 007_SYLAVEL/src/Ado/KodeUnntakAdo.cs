/*
 * Writes KodeUnntak entries to the KodeUnntak table. Each code and its Unntakstype become one row
 * with an Id numbered from 1 in list order. The table is bulk-inserted through LagreTabell, and
 * the time taken is logged.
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
    /// Summary description for KodeUnntakAdo.
    /// </summary>
    internal class KodeUnntakAdo : AdoBase
    {
        private readonly ILogger _logger;

        internal KodeUnntakAdo(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Lagrer alle data til databasen.
        /// </summary>
        internal void Lagre(IList<KodeUnntak> kodeUnntakListe)
        {
            var sw = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell KodeUnntak");

            long kodeUnntakId = 1;
            using (DataTable kodeUnntakTabell = LagKodeUnntakTabell())
            {
                // Aggregate carries the next Id from one row to the next, starting at 1, so the
                // third entry gets Id 3.
                kodeUnntakListe.Aggregate(kodeUnntakId, (current, kodeUnntak) => LeggTilKodeUnntak(kodeUnntakTabell, current, kodeUnntak));

                LagreTabell(kodeUnntakTabell);
            }
            sw.Stop();
            _logger.Info("Lagringstid for KodeUnntak: " + sw.Elapsed);
        }

        #region Lag DataTable
        private DataTable LagKodeUnntakTabell()
        {
            // The table is named KodeUnntak so that LagreTabell writes it to the database table of
            // that name.
            var kodeUnntakColumn = new DataTable("KodeUnntak");
            var idColumn = new DataColumn("Id") { DataType = Type.GetType("System.Int64") };
            kodeUnntakColumn.Columns.Add(idColumn);

            var kodeColumn = new DataColumn("Kode") { DataType = Type.GetType("System.String") };
            kodeUnntakColumn.Columns.Add(kodeColumn);

            var unntakstypeColumn = new DataColumn("Unntakstype") { DataType = Type.GetType("System.String") };
            kodeUnntakColumn.Columns.Add(unntakstypeColumn);

            return kodeUnntakColumn;
        }

        private long LeggTilKodeUnntak(DataTable tabell, long kodeUnntakId, KodeUnntak kodeUnntak)
        {
            var row = tabell.NewRow();
            // The row stores the current Id, and the incremented value is returned for the next
            // entry.
            row["Id"] = kodeUnntakId++;
            row["Kode"] = kodeUnntak.Kode;
            row["Unntakstype"] = kodeUnntak.Unntakstype;
            tabell.Rows.Add(row);
            return kodeUnntakId;
        }
        #endregion
    }
}

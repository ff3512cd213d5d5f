/*
 * Bulk-inserts code exceptions into the KodeUnntak table. Lagre fills a DataTable with an Id, a
 * code and an exception type per list item, writes it with the inherited LagreTabell and logs the
 * time taken.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model.Konfigurasjon;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;

namespace SYLAVEL.Støtteklient.Ado
{
    internal class KodeUnntakAdo : AdoBase
    {
        private readonly ILogger _logger;

        internal KodeUnntakAdo(ILogger logger)
        {
            _logger = logger;
        }

        internal void Lagre(IList<KodeUnntak> kodeUnntakListe)
        {
            var stopWatch = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell KodeUnntak");

            // Id counter seed. The Aggregate gives list item k the Id k, counting from 1, and
            // drops the final value.
            long primærnøkkelNr = 1;
            using (var kodeUnntakTabell = LagKodeUnntakTabell())
            {
                kodeUnntakListe.Aggregate(primærnøkkelNr, (current, kodeUnntak) => LeggTilKodeUnntak(kodeUnntakTabell, current, kodeUnntak));
                LagreTabell(kodeUnntakTabell);
            }

            stopWatch.Stop();
            _logger.Info("Lagringstid for KodeUnntak: " + stopWatch.Elapsed);
        }


        /// <summary>
        /// TableName and column names must match the database, since the bulk copy maps by name.
        /// </summary>
        private DataTable LagKodeUnntakTabell()
        {
            var kodeUnntakTabell = new DataTable("KodeUnntak");

            var id = new DataColumn("Id") { DataType = System.Type.GetType("System.Int64") };
            kodeUnntakTabell.Columns.Add(id);

            var kode = new DataColumn("Kode") { DataType = System.Type.GetType("System.String") };
            kodeUnntakTabell.Columns.Add(kode);

            var unntakstype = new DataColumn("Unntakstype") { DataType = System.Type.GetType("System.String") };
            kodeUnntakTabell.Columns.Add(unntakstype);

            return kodeUnntakTabell;
        }

        /// <summary>
        /// Returns kodeUnntakId + 1, so the next row gets the following id.
        /// </summary>
        private long LeggTilKodeUnntak(DataTable tabell, long kodeUnntakId, KodeUnntak kodeUnntak)
        {
            var row = tabell.NewRow();

            row["Id"] = kodeUnntakId++;
            row["Kode"] = kodeUnntak.Kode;
            row["Unntakstype"] = kodeUnntak.Unntakstype;

            tabell.Rows.Add(row);

            return kodeUnntakId;
        }
    }
}

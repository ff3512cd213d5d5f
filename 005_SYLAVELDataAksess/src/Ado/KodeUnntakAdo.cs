/*
 * Writes code exceptions to the KodeUnntak table. Lagre builds a three-column DataTable, adds one
 * row per exception with an Id counted from 1 in list order, and bulk-copies it through
 * LagreTabell with those Ids kept. It logs the time taken.
 */
using System.Data;
using System.Diagnostics.CodeAnalysis;
using SYLAVEL.Logg;
using SYLAVEL.Modell.Konfigurasjon;

namespace SYLAVEL.DataAksess.Ado
{
    [ExcludeFromCodeCoverage]
    internal class KodeUnntakAdo : AdoBase
    {
        private readonly ISylavelLogger _logger;

        internal KodeUnntakAdo(ISylavelLogger logger)
        {
            _logger = logger;
        }

        internal void Lagre(IList<KodeUnntak> kodeUnntakListe)
        {
            var stopWatch = System.Diagnostics.Stopwatch.StartNew();
            _logger.Info("Lagrer tabell KodeUnntak");

            long kodeUnntakId = 1;
            
            using var kodeUnntakTabell = LagKodeUnntakTabell();

            // The running id passes through LeggTilKodeUnntak, so four exceptions get Ids 1 to 4.
            kodeUnntakListe.Aggregate(kodeUnntakId, (current, kodeUnntak) => LeggTilKodeUnntak(kodeUnntakTabell, current, kodeUnntak));
         
            LagreTabell(kodeUnntakTabell);

            stopWatch.Stop();
            _logger.Info("Lagringstid for KodeUnntak: " + stopWatch.Elapsed);
        }
 
        private DataTable LagKodeUnntakTabell()
        {
            var tabell = new DataTable("KodeUnntak");
            var idKolonne = new DataColumn("Id") { DataType = System.Type.GetType("System.Int64") };
            tabell.Columns.Add(idKolonne);

            var kodeKolonne = new DataColumn { ColumnName = "Kode", DataType = System.Type.GetType("System.String") };
            tabell.Columns.Add(kodeKolonne);

            var unntakstypeKolonne = new DataColumn { ColumnName = "Unntakstype", DataType = System.Type.GetType("System.String") };
            tabell.Columns.Add(unntakstypeKolonne);

            return tabell;
        }

        private long LeggTilKodeUnntak(DataTable tabell, long kodeUnntakId, KodeUnntak kodeUnntak)
        {
            var kodeUnntakRad = tabell.NewRow();
            // Stores the current id and returns the next one to the fold.
            kodeUnntakRad["Id"] = kodeUnntakId++;

            // Kode and Unntakstype are copied as given, with none of the null-to-DBNull conversion
            // that some other writers here apply.
            kodeUnntakRad["Kode"] = kodeUnntak.Kode;
            kodeUnntakRad["Unntakstype"] = kodeUnntak.Unntakstype;

            tabell.Rows.Add(kodeUnntakRad);

            return kodeUnntakId;
        }
    }
}

/*
 * Writes each særtjeneste's takster as rows of a Takst table in one batch through LagreTabell. Two
 * counters run side by side. One hands out takst keys across all særtjenester, and the other
 * repeats the særtjeneste keys SærtjenesteAdo assigns, so each takst points at its særtjeneste's
 * new key.
 */
using System.Data;
using System.Collections.Generic;
using System.Diagnostics;
using SYLAVEL.Logg;
using SYLAVEL.Model;

namespace SYLAVEL.Ado
{
    internal class SærtjenesteTakstAdo : AdoBase
    {
        private readonly ILogger _logger;

        public SærtjenesteTakstAdo(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Example: takst key 10, særtjeneste key 500, and særtjenester with 2, no and 1 takster.
        /// This gives takster 10 and 11 on 500 and takst 12 on 502.
        /// </summary>
        internal void Lagre(IEnumerable<Særtjeneste> særtjenester, long førsteLedigePrimærnøkkelTakst, long førsteLedigePrimærnøkkelSærtjeneste)
        {
            var stopwatch = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell Særtjeneste.Takst");

            using (DataTable takstTabell = LagSærtjenesteTakstTabell())
            {
                var takstId = førsteLedigePrimærnøkkelTakst;
                var særtjenesteId = førsteLedigePrimærnøkkelSærtjeneste;
                foreach (Særtjeneste særtjeneste in særtjenester)
                {
                    // The returned key carries over, so takst keys stay consecutive. The
                    // særtjeneste key still moves by one for a særtjeneste with no takster.
                    takstId = LeggtilSærtjenesteTakster(takstTabell, takstId, særtjenesteId, særtjeneste.Takster);
                    særtjenesteId++;
                }

                LagreTabell(takstTabell);
            }

            stopwatch.Stop();
            _logger.Info("Lagringstid for Særtjeneste.Takst: " + stopwatch.Elapsed);

        }
        private DataTable LagSærtjenesteTakstTabell()
        {
            var takstTabell = new DataTable("Takst");

            var column = new DataColumn("Id")
            {
                DataType = System.Type.GetType("System.Int64")
            };
            takstTabell.Columns.Add(column);

            column = new DataColumn("Takstnummer")
            {
                DataType = System.Type.GetType("System.String")
            };
            takstTabell.Columns.Add(column);

            column = new DataColumn("OpphavEpisode_Id")
            {
                DataType = System.Type.GetType("System.Int64"),
                AllowDBNull = true
            };
            takstTabell.Columns.Add(column);

            column = new DataColumn("Særtjeneste_Id")
            {
                DataType = System.Type.GetType("System.Int64")
            };
            takstTabell.Columns.Add(column);

            return takstTabell;

        }
        /// <summary>
        /// Returns the next free takst key. A null takst list is skipped, and the key comes back
        /// unchanged.
        /// </summary>
        private long LeggtilSærtjenesteTakster(DataTable tabell, long id, long særtjenesteId,  IEnumerable<Takst> takster)
        {
            if (takster == null)
            {
                return id;
            }
            foreach (Takst t in takster)
            {
                DataRow row = tabell.NewRow();
                row["Id"] = id++;
                row["Særtjeneste_Id"] = særtjenesteId;
                row["Takstnummer"] = t.Takstnummer;
                // A takst without an originating episode gets DBNull.Value in OpphavEpisode_Id.
                row["OpphavEpisode_Id"] = t.OpphavEpisode != null ? (object)t.OpphavEpisode.Id : System.DBNull.Value;
                tabell.Rows.Add(row);
            }

            return id;
        }
    }
}

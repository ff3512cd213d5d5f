/*
 * Writes every Takst of each Særtjeneste to a DataTable named "Takst" and passes it to the
 * inherited LagreTabell, giving each row a fresh Id. The caller supplies the first free primary
 * key. Lagre threads the running value through LeggtilSærtjenesteTakster, which numbers its rows
 * and returns the next unused key.
 */
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using SYLAVEL.Logg;
using SYLAVEL.Model;

namespace SYLAVEL.Støtteklient.Ado
{
    internal class SærtjenesteTakstAdo: AdoBase
    {
        private readonly ILogger _logger;

        public SærtjenesteTakstAdo(ILogger logger)
        {
            _logger = logger;
        }

        internal void Lagre(IEnumerable<Særtjeneste> særtjenester, long førsteLedigePrimærnøkkelTakst)
        {
            var stopwatch = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell Særtjeneste.Takst");
            using (var takstTabell = LagSærtjenesteTakstTabell())
            {
                var tilstandId = førsteLedigePrimærnøkkelTakst;
                foreach (var særtjeneste in særtjenester)
                {
                    // The returned value must replace tilstandId so that the next særtjeneste
                    // continues the sequence. For example, starting at 100, a first særtjeneste
                    // with two takster uses ids 100 and 101 and returns 102.
                    tilstandId = LeggtilSærtjenesteTakster(takstTabell, tilstandId, særtjeneste.Id, særtjeneste.Takster);
                }

                LagreTabell(takstTabell);
            }

            stopwatch.Stop();
            _logger.Info("Lagringstid for Særtjeneste.Takst: " + stopwatch.Elapsed);
        }

        private DataTable LagSærtjenesteTakstTabell()
        {
            var tabell = new DataTable("Takst");

            var col = new DataColumn("Id") {DataType = typeof(long)};
            tabell.Columns.Add(col);

            col = new DataColumn("Takstnummer") {DataType = typeof(string)};
            tabell.Columns.Add(col);
            
            col = new DataColumn("OpphavEpisode_Id") {DataType = typeof(long), AllowDBNull = true};
            tabell.Columns.Add(col);

            col = new DataColumn("Særtjeneste_Id") {DataType = typeof(long)};
            tabell.Columns.Add(col);

            return tabell;
        }

        private long LeggtilSærtjenesteTakster(DataTable tabell, long id, long særtjenesteId, IEnumerable<Takst> takster)
        {
            // A null Takster list adds no rows and uses up no ids.
            if (takster == null)
            {
                return id;
            }

            foreach (var takst in takster)
            {
                var row = tabell.NewRow();
                // Post-increment stores the current id and then advances it for the next row.
                row["Id"] = id++;
                row["Særtjeneste_Id"] = særtjenesteId;
                row["Takstnummer"] = takst.Takstnummer;
                row["OpphavEpisode_Id"] = takst.OpphavEpisode != null ? (object) takst.OpphavEpisode.Id : System.DBNull.Value;

                tabell.Rows.Add(row);
            }

            return id;
        }
    }
}

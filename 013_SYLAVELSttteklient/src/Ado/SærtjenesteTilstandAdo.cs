/*
 * Writes every Tilstand of each Særtjeneste to a DataTable named "Tilstand" and passes it to the
 * inherited LagreTabell. Ids are assigned in sequence, starting from the first free primary key
 * the caller passes in. For each særtjeneste, Lagre hands the running value to LeggTilTilstander
 * and takes back the next unused key. Ids therefore stay unique and gap-free across the whole
 * batch.
 */
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using SYLAVEL.Logg;
using SYLAVEL.Model;

namespace SYLAVEL.Støtteklient.Ado
{
    internal class SærtjenesteTilstandAdo: AdoBase
    {
        private readonly ILogger _logger;

        public SærtjenesteTilstandAdo(ILogger logger)
        {
            _logger = logger;
        }

        internal void Lagre(IList<Særtjeneste> særtjenester, long førsteLedigePrimærnøkkelTilstand)
        {
            var stopwatch = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell Særtjeneste.Tilstand");
            using (var tilstandTabell = LagTilstandTabell())
            {
                var tilstandId = førsteLedigePrimærnøkkelTilstand;
                foreach (var særtjeneste in særtjenester)
                {
                    // Reassigning tilstandId is what carries the sequence from one særtjeneste to
                    // the next. For example, with a start of 50 and særtjenester holding three and
                    // then zero tilstander, ids 50, 51 and 52 are used and 53 is left as the next
                    // free key.
                    tilstandId = LeggTilTilstander(tilstandTabell, tilstandId, særtjeneste.Id, særtjeneste.Tilstander);
                }

                LagreTabell(tilstandTabell);
            }

            stopwatch.Stop();
            _logger.Info("Lagringstid for Særtjeneste.Tilstand: " + stopwatch.Elapsed);
        }

        private DataTable LagTilstandTabell()
        {
            var tabell = new DataTable("Tilstand");
            var col = new DataColumn("Id") { DataType = typeof(long) };
            tabell.Columns.Add(col);
            
            col = new DataColumn("ErHovedtilstand") { DataType = typeof(bool), AllowDBNull = true };
            tabell.Columns.Add(col);
            
            col = new DataColumn("Akse") { DataType = typeof(int), AllowDBNull = true };
            tabell.Columns.Add(col);
            
            col = new DataColumn("TilstandNr") { DataType = typeof(int) };
            tabell.Columns.Add(col);
            
            col = new DataColumn("OpphavEpisode_Id") { DataType = typeof(string), AllowDBNull = true };
            tabell.Columns.Add(col);
            
            col = new DataColumn("Særtjeneste_Id") { DataType = typeof(long) };
            tabell.Columns.Add(col);

            return tabell;
        }

        /// <summary>
        /// Tilstander must not be null, because a foreach over a null list throws
        /// NullReferenceException. An empty list returns tilstandId unchanged.
        /// </summary>
        private long LeggTilTilstander(DataTable tabell, long tilstandId, long særtjenesteId,
            IEnumerable<Tilstand> tilstander)
        {
            foreach (var t in tilstander)
            {
                var row = tabell.NewRow();
                row["Id"] = tilstandId;
                // ErHovedtilstand and Akse are nullable. Boxing an empty value gives null, which
                // ?? turns into DBNull.
                row["ErHovedtilstand"] = (object) t.ErHovedtilstand ?? System.DBNull.Value;
                row["Akse"] = (object) t.Akse ?? System.DBNull.Value;
                row["TilstandNr"] = t.TilstandNr;
                row["OpphavEpisode_Id"] = t.OpphavEpisode != null ? (object) t.OpphavEpisode.Id : System.DBNull.Value;
                row["Særtjeneste_Id"] = særtjenesteId;

                tabell.Rows.Add(row);
                // The id advances only after the row is added, so the returned value is one past
                // the last id used.
                tilstandId++;
            }

            return tilstandId;
        }
    }
}

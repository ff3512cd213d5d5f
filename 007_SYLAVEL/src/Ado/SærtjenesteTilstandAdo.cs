/*
 * Writes the Tilstand rows of every særtjeneste into one table and saves it in one batch through
 * LagreTabell. As in the Takst writer, a tilstand key counter runs across all særtjenester while a
 * second counter repeats the særtjeneste keys SærtjenesteAdo assigns. For that reason the
 * særtjenester must come in the same order and with the same starting key. LeggTilTilstander fills
 * the rows and returns the next free tilstand key to Lagre.
 */
using System.Data;
using System.Collections.Generic;
using System.Diagnostics;
using SYLAVEL.Logg;
using SYLAVEL.Model;

namespace SYLAVEL.Ado
{
    internal class SærtjenesteTilstandAdo : AdoBase
    {
        private readonly ILogger _logger;

        public SærtjenesteTilstandAdo(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Example: tilstand key 1, særtjeneste key 500, and særtjenester with 3 and 1 tilstander.
        /// This gives tilstander 1–3 on 500 and 4 on 501.
        /// </summary>
        internal void Lagre(IList<Særtjeneste> særtjenester, long førsteLedigePrimærnøkkelTilstand, long førsteLedigePrimærnøkkelSærtjeneste)
        {
            var stopwatch = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell Særtjeneste.Tilstand");

            using (DataTable tilstandTabell = LagTilstandTabell())
            {
                var særtjenesteId = førsteLedigePrimærnøkkelSærtjeneste;
                var tilstandId = førsteLedigePrimærnøkkelTilstand;
                foreach (Særtjeneste særtjeneste in særtjenester)
                {
                    // The særtjeneste key advances by one for each særtjeneste, even one with no
                    // tilstander, which keeps it in step with the Særtjeneste table.
                    tilstandId = LeggTilTilstander(tilstandTabell, tilstandId, særtjenesteId, særtjeneste.Tilstander);
                    særtjenesteId++;
                }

                LagreTabell(tilstandTabell);
            }

            stopwatch.Stop();
            _logger.Info("Lagringstid for Særtjeneste.Tilstand: " + stopwatch.Elapsed);
        }

        private DataTable LagTilstandTabell()
        {
            var tilstandTabell = new DataTable("Tilstand");

            var column = new DataColumn("Id")
            {
                DataType = System.Type.GetType("System.Int64")
            };
            tilstandTabell.Columns.Add(column);

            column = new DataColumn("ErHovedtilstand")
            {
                DataType = System.Type.GetType("System.Boolean"),
                AllowDBNull = true
            };
            tilstandTabell.Columns.Add(column);

            column = new DataColumn("Akse")
            {
                DataType = System.Type.GetType("System.Int32"),
                AllowDBNull = true
            };
            tilstandTabell.Columns.Add(column);

            column = new DataColumn("TilstandNr")
            {
                DataType = System.Type.GetType("System.Int32")
            };
            tilstandTabell.Columns.Add(column);

            column = new DataColumn("OpphavEpisode_Id")
            {
                DataType = System.Type.GetType("System.String"),
                AllowDBNull = true
            };
            tilstandTabell.Columns.Add(column);

            column = new DataColumn("Særtjeneste_Id")
            {
                DataType = System.Type.GetType("System.Int64")
            };
            tilstandTabell.Columns.Add(column);
            return tilstandTabell;

        }

        /// <summary>
        /// The list is enumerated without a null check, unlike in the Takst writer, so each
        /// særtjeneste needs a non-null Tilstander collection.
        /// </summary>
        private long LeggTilTilstander(DataTable tabell, long tilstandId, long særtjenesteId, IEnumerable<Tilstand> tilstander)
        {
            foreach (Tilstand t in tilstander)
            {
                DataRow row = tabell.NewRow();
                row["Id"] = tilstandId;
                // Nullable ErHovedtilstand and Akse become DBNull.Value when they have no value.
                // The (object) cast lets both ?: branches share one type.
                row["ErHovedtilstand"] = t.ErHovedtilstand.HasValue ? (object)t.ErHovedtilstand.GetValueOrDefault() : System.DBNull.Value;
                row["Akse"] = t.Akse.HasValue ? (object)t.Akse.GetValueOrDefault() : System.DBNull.Value;
                row["TilstandNr"] = t.TilstandNr;
                row["OpphavEpisode_Id"] = t.OpphavEpisode != null ? (object)t.OpphavEpisode.Id : System.DBNull.Value;
                row["Særtjeneste_Id"] = særtjenesteId;
                tabell.Rows.Add(row);

                // The key is raised after the row is added, so the returned value is one past the
                // last key used.
                tilstandId++;
            }
            return tilstandId;
        }
    }
}

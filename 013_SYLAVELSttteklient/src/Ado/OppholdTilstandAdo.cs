/*
 * Writes the conditions of each stay to a Tilstand table with consecutive new keys. Lagre starts
 * at førsteLedigePrimærnøkkelTilstand, and LeggTilTilstander writes one row per condition and
 * returns the next unused Id. That Id becomes the start for the following stay. Each row holds the
 * condition number, optional main-condition and axis values, an optional source episode and the
 * owning stay's Id. The filled table goes to the inherited LagreTabell, and the save time is
 * logged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Data.SqlClient;
using SYLAVEL.Logg;
using SYLAVEL.Model;

namespace SYLAVEL.Støtteklient.Ado
{
    internal class OppholdTilstandAdo : AdoBase
    {
        private readonly ILogger _logger;

        internal OppholdTilstandAdo(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// For example, a start of 1000 with stays holding 3 and 1 conditions writes Ids 1000–1002
        /// and then 1003.
        /// </summary>
        internal void Lagre(IEnumerable<Opphold> oppholdsListe, long førsteLedigePrimærnøkkelTilstand)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell Opphold.Tilstand");
            using(DataTable tilstandTabell = LagTilstandTabell())
            {
                long tilstandId = førsteLedigePrimærnøkkelTilstand;
                foreach(Opphold opphold in oppholdsListe)
                {
                    tilstandId = LeggTilTilstander(tilstandTabell, tilstandId, opphold.Id, opphold.Tilstander);
                }

                LagreTabell(tilstandTabell);
            }
            stopwatch.Stop();
            _logger.Info("Lagringstid for Opphold.Tilstand: " + stopwatch.Elapsed.ToString());
        }

        private DataTable LagTilstandTabell()
        {
            var tabell = new DataTable("Tilstand");

            var kolonneId = new DataColumn("Id") { DataType = Type.GetType("System.Int64") };
            tabell.Columns.Add(kolonneId);

            // ErHovedtilstand and Akse are nullable, so a condition can be stored without either
            // value.
            var kolonneErHovedtilstand = new DataColumn("ErHovedtilstand") { DataType = Type.GetType("System.Boolean"), AllowDBNull = true };
            tabell.Columns.Add(kolonneErHovedtilstand);

            var kolonneAkse = new DataColumn("Akse") { DataType = Type.GetType("System.Int32"), AllowDBNull = true };
            tabell.Columns.Add(kolonneAkse);

            var kolonneTilstandNr = new DataColumn("TilstandNr") { DataType = Type.GetType("System.Int32") };
            tabell.Columns.Add(kolonneTilstandNr);

            var kolonneOpprinneligEpisode = new DataColumn("OpphavEpisode_Id") { DataType = Type.GetType("System.Int64"), AllowDBNull = true };
            tabell.Columns.Add(kolonneOpprinneligEpisode);

            var kolonneOppholdId = new DataColumn("Opphold_Id") { DataType = Type.GetType("System.Int64") };
            tabell.Columns.Add(kolonneOppholdId);

            return tabell;
        }

        private long LeggTilTilstander(DataTable tabell, long tilstandId, long oppholdId, IEnumerable<Tilstand> tilstander)
        {
            foreach(Tilstand tilstand in tilstander)
            {
                DataRow rad = tabell.NewRow();
                rad["Id"] = tilstandId;
                // An empty ErHovedtilstand or Akse becomes DBNull, not false or zero. The object
                // cast gives both branches a common type.
                rad["ErHovedtilstand"] = tilstand.ErHovedtilstand.HasValue ? tilstand.ErHovedtilstand.Value : (object)DBNull.Value;
                rad["Akse"] = tilstand.Akse.HasValue ? tilstand.Akse.Value : (object)DBNull.Value;
                rad["TilstandNr"] = tilstand.TilstandNr;
                rad["OpphavEpisode_Id"] = tilstand.OpphavEpisode != null ? tilstand.OpphavEpisode.Id : (object)DBNull.Value;
                rad["Opphold_Id"] = oppholdId;

                tabell.Rows.Add(rad);
                // The Id advances only after the row is added, so each condition gets the value
                // current at the start of its iteration.
                tilstandId++;
            }

            // This returns the next free Id. With no conditions it returns the value passed in.
            return tilstandId;
        }
    }
}

/*
 * Writes the procedures of every stay to a Prosedyre table and gives them fresh keys. Lagre starts
 * a running Id at førsteLedigePrimærnøkkelProsedyre. LeggTilProsedyrer adds one row per procedure
 * and returns the next free Id, and the loop passes that value from one stay to the next, so keys
 * do not repeat within one save. Each row links back to its stay through Opphold_Id and, when one
 * is set, to its source episode.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Data;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using System.Data.SqlClient;

namespace SYLAVEL.Støtteklient.Ado
{
    internal class OppholdProsedyreAdo : AdoBase
    {
        private readonly ILogger _logger;

        internal OppholdProsedyreAdo(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// The caller supplies the first key to use. For example, a start of 500 with stays holding
        /// 2 and 3 procedures gives Ids 500–501 and 502–504.
        /// </summary>
        internal void Lagre(IEnumerable<Opphold> oppholdsListe, long førsteLedigePrimærnøkkelProsedyre)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell Opphold.Prosedyre");
            using(DataTable tabell = LagProsedyreTabell())
            {
                long prosedyreId = førsteLedigePrimærnøkkelProsedyre;
                foreach(Opphold opphold in oppholdsListe)
                {
                    prosedyreId = LeggTilProsedyrer(tabell, prosedyreId, opphold.Id, opphold.Prosedyrer);
                }

                LagreTabell(tabell);
            }
            stopwatch.Stop();
            _logger.Info("Lagringstid for Opphold.Prosedyre: " + stopwatch.Elapsed.ToString());
        }

        private DataTable LagProsedyreTabell()
        {
            var tabell = new DataTable("Prosedyre");

            var kolonneId = new DataColumn("Id") { DataType = Type.GetType("System.Int64") };
            tabell.Columns.Add(kolonneId);

            var kolonneProsedyrenr = new DataColumn("ProsedyreNr") { DataType = Type.GetType("System.Int32") };
            tabell.Columns.Add(kolonneProsedyrenr);

            var kolonneOpprinneligEpisode = new DataColumn("OpphavEpisode_Id") { DataType = Type.GetType("System.Int64"), AllowDBNull = true };
            tabell.Columns.Add(kolonneOpprinneligEpisode);

            var kolonneOppholdId = new DataColumn("Opphold_Id") { DataType = Type.GetType("System.Int64") };
            tabell.Columns.Add(kolonneOppholdId);

            return tabell;
        }

        private long LeggTilProsedyrer(DataTable tabell, long prosedyreId, long oppholdId, IEnumerable<Prosedyre> prosedyrer)
        {
            foreach(Prosedyre prosedyre in prosedyrer)
            {
                DataRow rad = tabell.NewRow();
                rad["Id"] = prosedyreId;
                rad["ProsedyreNr"] = prosedyre.ProsedyreNr;
                // A procedure without OpphavEpisode stores DBNull in the nullable column. The
                // object cast lets the long and DBNull branches share a type.
                rad["OpphavEpisode_Id"] = prosedyre.OpphavEpisode != null ? prosedyre.OpphavEpisode.Id : (object)DBNull.Value;
                rad["Opphold_Id"] = oppholdId;

                tabell.Rows.Add(rad);
                prosedyreId++;
            }

            // The returned value is one past the last Id written. When a stay has no procedures,
            // it equals the value passed in.
            return prosedyreId;
        }
    }
}

/*
 * Writes each Opphold's Takster into a Takst DataTable and saves it with LagreTabell from AdoBase.
 * Lagre walks the list keeping two counters. The Takst key is passed through LeggtilOppholdTakster
 * and taken back from its return value. The Opphold key is chosen the same way as in OppholdAdo,
 * so Opphold_Id points at the matching Opphold row.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;

namespace SYLAVEL.Ado
{
    internal class OppholdTakstAdo : AdoBase
    {
        private readonly ILogger _logger;
        internal OppholdTakstAdo(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// The parameter order differs from the other Opphold writers: the Takst start key comes
        /// before the Opphold start key, so callers must pass them in that order.
        /// </summary>
        internal void Lagre(IEnumerable<Opphold> oppholdsListe, string inndatatype, long førsteLedigePrimærnøkkelTakst, long førsteLedigePrimærnøkkelOpphold)
        {
            var stopwatch = Stopwatch.StartNew();

            _logger.Info("Lagrer tabell Opphold.Takst");
            using (DataTable tabellTemp = LagOppholdTakstTabell())
            {
                var taksId = førsteLedigePrimærnøkkelTakst;
                var oppholdId = førsteLedigePrimærnøkkelOpphold;
                foreach (var opphold in oppholdsListe)
                {
                    if (inndatatype == "Opphold")
                        oppholdId = opphold.Id;
                    taksId = LeggtilOppholdTakster(tabellTemp, taksId, oppholdId, opphold.Takster);
                    oppholdId++;
                }
                LagreTabell(tabellTemp);
            }

            stopwatch.Stop();
            _logger.Info("Lagringstid for Opphold.Takst: " + stopwatch.Elapsed);
        }

        private DataTable LagOppholdTakstTabell()
        {
            var tabell = new DataTable("Takst");

            var id = new DataColumn("Id") { DataType = Type.GetType("System.Int64") };
            tabell.Columns.Add(id);

            var Takstnummer = new DataColumn("Takstnummer") { DataType = Type.GetType("System.String") };
            tabell.Columns.Add(Takstnummer);

            var OpphavEpisode_Id = new DataColumn("OpphavEpisode_Id") { DataType = Type.GetType("System.Int64"), AllowDBNull = true };
            tabell.Columns.Add(OpphavEpisode_Id);

            var Opphold_Id = new DataColumn("Opphold_Id") { DataType = Type.GetType("System.Int64") };
            tabell.Columns.Add(Opphold_Id);
            return tabell;
        }



        private long LeggtilOppholdTakster(DataTable tabell, long id, long oppholdId, IEnumerable<Takst> takster)
        {
            // A null Takster collection adds no rows and returns the key unchanged, so the next
            // Opphold continues from the same number.
            if (takster == null)
                return id;

            foreach (var takst in takster)
            {
                DataRow row = tabell.NewRow();
                // The post-increment stores the current key and then advances it. With id 40 and
                // two Takster, the rows get 40 and 41 and the method returns 42.
                row["Id"] = id++;
                row["Opphold_Id"] = oppholdId;
                row["Takstnummer"] = takst.Takstnummer;
                row["OpphavEpisode_Id"] = takst.OpphavEpisode == null ? DBNull.Value : (object)takst.OpphavEpisode.Id;
                tabell.Rows.Add(row);
            }
            return id;
        }
    }
}

/*
 * Writes the Prosedyrer of each Opphold into a Prosedyre DataTable and saves it through
 * LagreTabell from AdoBase. Lagre keeps two counters. One is the Opphold key each row points to,
 * worked out the same way as in OppholdAdo. The other is a running Prosedyre key that
 * LeggTilProsedyrer advances and returns, so numbering continues across Opphold.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;

namespace SYLAVEL.Ado
{
    internal class OppholdProsedyreAdo : AdoBase
    {
        private readonly ILogger _logger;

        internal OppholdProsedyreAdo(ILogger logger)
        {
            _logger = logger;
        }

        internal void Lagre(IEnumerable<Opphold> oppholdsListe, string inndatatype, long førsteLedigePrimærnøkkelOpphold, long førsteLedigePrimærnøkkelProsedyre)
        {
            var stopwatch = Stopwatch.StartNew();


            _logger.Info("Lagrer tabell Opphold.Prosedyre");
            using (DataTable tabellTemp = LagProsedyreTabell())
            {
                var oppholdNøkkel = førsteLedigePrimærnøkkelOpphold;
                var prosedyreNøkkel = førsteLedigePrimærnøkkelProsedyre;

                foreach (var opphold in oppholdsListe)
                {
                    // Opphold_Id must equal the key OppholdAdo gave the same object, so this call
                    // needs the same inndatatype and start key.
                    if (inndatatype == "Opphold")
                        oppholdNøkkel = opphold.Id;

                    // Example: with start key 10, a first Opphold with two Prosedyrer and a second
                    // with one give Ids 10, 11 and 12, and the counter ends at 13. An Opphold with
                    // no Prosedyrer leaves the counter unchanged.
                    prosedyreNøkkel = LeggTilProsedyrer(tabellTemp, prosedyreNøkkel, oppholdNøkkel, opphold.Prosedyrer);
                    oppholdNøkkel++;
                }

                LagreTabell(tabellTemp);
            }

            stopwatch.Stop();
            _logger.Info("Lagringstid for Opphold.Prosedyre: " + stopwatch.Elapsed);
        }

        private DataTable LagProsedyreTabell()
        {
            var tabell = new DataTable("Prosedyre");
            var id = new DataColumn("Id") { DataType = Type.GetType("System.Int64") };
            tabell.Columns.Add(id);

            var ProsedyreNr = new DataColumn("ProsedyreNr") { DataType = Type.GetType("System.Int32") };
            tabell.Columns.Add(ProsedyreNr);

            var OpphavEpisode_Id = new DataColumn("OpphavEpisode_Id") { DataType = Type.GetType("System.Int64"), AllowDBNull = true };
            tabell.Columns.Add(OpphavEpisode_Id);

            var Opphold_Id = new DataColumn("Opphold_Id") { DataType = Type.GetType("System.Int64") };
            tabell.Columns.Add(Opphold_Id);
            return tabell;
        }

        private long LeggTilProsedyrer(DataTable tabell, long prosedyreId, long oppholdId, IEnumerable<Prosedyre> prosedyrer)
        {
            // prosedyrer is enumerated without a null check, so each Opphold needs a collection,
            // empty or not; a null collection throws here.
            foreach (var prosedyre in prosedyrer)
            {
                DataRow row = tabell.NewRow();
                row["Id"] = prosedyreId;
                row["ProsedyreNr"] = prosedyre.ProsedyreNr;
                row["OpphavEpisode_Id"] = prosedyre.OpphavEpisode == null ? DBNull.Value : (object)prosedyre.OpphavEpisode.Id;
                row["Opphold_Id"] = oppholdId;
                tabell.Rows.Add(row);
                prosedyreId++;
            }
            return prosedyreId;
        }
    }
}

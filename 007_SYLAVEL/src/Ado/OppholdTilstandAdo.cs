/*
 * Writes each Opphold's Tilstander into a Tilstand DataTable and saves it with LagreTabell from
 * AdoBase. Lagre walks the list once and chooses each Opphold key as OppholdAdo does: the object's
 * own Id for inndatatype "Opphold", and otherwise a count up from the start key. It passes a
 * running Tilstand key through LeggTilTilstander, which returns the next free value.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;

namespace SYLAVEL.Ado
{
    internal class OppholdTilstandAdo : AdoBase
    {
        private readonly ILogger _logger;

        internal OppholdTilstandAdo(ILogger logger)
        {
            _logger = logger;
        }

        internal void Lagre(IEnumerable<Opphold> oppholdsListe, string inndatatype, long førsteLedigePrimærnøkkelOpphold, long førsteLedigePrimærnøkkelTilstand)
        {
            var stopwatch = Stopwatch.StartNew();

            _logger.Info("Lagrer tabell Opphold.Tilstand");
            using (DataTable tabellTemp = LagTilstandTabell())
            {
                var oppholdNøkkel = førsteLedigePrimærnøkkelOpphold;
                var tilstandNøkkel = førsteLedigePrimærnøkkelTilstand;
                foreach (var opphold in oppholdsListe)
                {
                    if (inndatatype == "Opphold")
                        oppholdNøkkel = opphold.Id;

                    // Example: with start key 200, an Opphold with three Tilstander followed by
                    // one with none gives rows 200 to 202. Both calls return 203.
                    tilstandNøkkel = LeggTilTilstander(tabellTemp, tilstandNøkkel, oppholdNøkkel, opphold.Tilstander);
                    oppholdNøkkel++;
                }
                LagreTabell(tabellTemp);
            }

            stopwatch.Stop();
            _logger.Info("Lagringstid for Opphold.Tilstand: " + stopwatch.Elapsed);
        }

        /// <summary>
        /// ErHovedtilstand, Akse and OpphavEpisode_Id receive DBNull.Value when they have no value.
        /// TilstandNr and Opphold_Id are filled on every row.
        /// </summary>
        private DataTable LagTilstandTabell()
        {
            var tabell = new DataTable("Tilstand");

            var id = new DataColumn("Id") { DataType = Type.GetType("System.Int64") };
            tabell.Columns.Add(id);

            var ErHovedtilstand = new DataColumn("ErHovedtilstand") { DataType = Type.GetType("System.Boolean"), AllowDBNull = true };
            tabell.Columns.Add(ErHovedtilstand);

            var Akse = new DataColumn("Akse") { DataType = Type.GetType("System.Int32"), AllowDBNull = true };
            tabell.Columns.Add(Akse);

            var TilstandNr = new DataColumn("TilstandNr") { DataType = Type.GetType("System.Int32") };
            tabell.Columns.Add(TilstandNr);

            var OpphavEpisode_Id = new DataColumn("OpphavEpisode_Id") { DataType = Type.GetType("System.Int64"), AllowDBNull = true };
            tabell.Columns.Add(OpphavEpisode_Id);

            var Opphold_Id = new DataColumn("Opphold_Id") { DataType = Type.GetType("System.Int64") };
            tabell.Columns.Add(Opphold_Id);
            return tabell;
        }

        /// <summary>
        /// Unlike the Takst writer, there is no null check on tilstander, so each Opphold needs a
        /// collection, even an empty one, or the foreach throws.
        /// </summary>
        private long LeggTilTilstander(DataTable tabell, long tilstandId, long oppholdId, IEnumerable<Tilstand> tilstander)
        {
            foreach (var tilstand in tilstander)
            {
                DataRow row = tabell.NewRow();
                row["Id"] = tilstandId;
                // Boxing a nullable that has no value yields null, which the ?? turns into
                // DBNull.Value for the cell.
                row["ErHovedtilstand"] = (object)tilstand.ErHovedtilstand ?? DBNull.Value;
                row["Akse"] = (object)tilstand.Akse ?? DBNull.Value;
                row["TilstandNr"] = tilstand.TilstandNr;
                row["OpphavEpisode_Id"] = tilstand.OpphavEpisode == null ? DBNull.Value : (object)tilstand.OpphavEpisode.Id;
                row["Opphold_Id"] = oppholdId;
                tabell.Rows.Add(row);
                tilstandId++;
            }
            return tilstandId;
        }
    }
}

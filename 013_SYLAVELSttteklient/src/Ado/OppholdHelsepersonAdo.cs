/*
 * Writes one Helseperson row per health person linked to each stay, giving the rows consecutive
 * Ids that start at the first free key the caller passes in. Lagre threads the running id through
 * LeggTilOppholdHelsepersoner, which returns the next free value after each stay. It then calls
 * the inherited LagreTabell once with all rows.
 */
using System;
using System.Collections.Generic;
using SYLAVEL.Model;
using System.Data;
using System.Diagnostics;
using SYLAVEL.Logg;

namespace SYLAVEL.Støtteklient.Ado
{
    internal class OppholdHelsepersonAdo : AdoBase
    {
        private readonly ILogger _logger;

        internal OppholdHelsepersonAdo(ILogger logger)
        {
            this._logger = logger;
        }

        internal void Lagre(IEnumerable<Opphold> oppholdsListe, long førsteLedigePrimærnøkkelHelseperson)
        {
            var stopwatch = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell Opphold.Helseperson");
            using (DataTable helseTabell = LagOppholdHelsepersonTabell())
            {
                // Example: starting at 500, a stay with two persons gets 500 and 501, the next
                // stay with three gets 502 to 504, and id ends at 505. That final value is not
                // returned to the caller.
                var id = førsteLedigePrimærnøkkelHelseperson;
                foreach (var opphold in oppholdsListe)
                {
                    id = LeggTilOppholdHelsepersoner(helseTabell, id, opphold.Id, opphold.Helsepersoner);
                }
                LagreTabell(helseTabell);
            }

            stopwatch.Stop();
            _logger.Info("Lagringstid for Opphold.Helseperson: " + stopwatch.Elapsed);
        }
    
        #region Private methods

        private DataTable LagOppholdHelsepersonTabell()
        {
            DataTable helsepersonTabell = new DataTable("Helseperson");
            DataColumn dcId = new DataColumn("Id")
            {
                DataType = System.Type.GetType("System.Int64")
            };
            helsepersonTabell.Columns.Add(dcId);
            DataColumn dcUtførendeHelsepersonell = new DataColumn("UtførendeHelsepersonell")
            {
                DataType = System.Type.GetType("System.Int32")
            };
            helsepersonTabell.Columns.Add(dcUtførendeHelsepersonell);

            DataColumn dcOpphavEpisodeId = new DataColumn("OpphavEpisode_Id")
            {
                DataType = System.Type.GetType("System.Int64"),
                AllowDBNull = true
            };
            helsepersonTabell.Columns.Add(dcOpphavEpisodeId);

            DataColumn dcOppholdId = new DataColumn("Opphold_Id")
            {
                DataType = System.Type.GetType("System.Int64")
            };
            helsepersonTabell.Columns.Add(dcOppholdId);

            return helsepersonTabell;
        }

        private long LeggTilOppholdHelsepersoner(DataTable tabell, long id, long oppholdId, IEnumerable<Helseperson> helsepersoner)
        {
            // A stay without a Helsepersoner collection adds no rows and leaves id unchanged.
            if (helsepersoner == null)
                return id;

            foreach (var helseperson in helsepersoner)
            {
                DataRow dr = tabell.NewRow();
                // Post-increment writes the current id and then moves on, so the value returned
                // below is always one past the last Id used.
                dr["Id"] = id++; // Øker id med 1
                dr["Opphold_Id"] = oppholdId;
                dr["UtførendeHelsepersonell"] = helseperson.UtførendeHelsepersonell;
                dr["OpphavEpisode_Id"] = helseperson.OpphavEpisode != null ? (object)helseperson.OpphavEpisode.Id : DBNull.Value;
                tabell.Rows.Add(dr);
            }
            // Returning id lets Lagre continue numbering from where this stay stopped.
            return id;
        }
        #endregion
    }
}

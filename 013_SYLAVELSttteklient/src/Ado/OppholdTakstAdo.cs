/*
 * Writes the Takst entries of each stay to a Takst table and numbers the rows from
 * førsteLedigePrimærnøkkelTakst. LeggtilOppholdTakster adds one row per Takst and returns the next
 * free Id. Lagre passes that Id on to the next stay, so the Ids are consecutive across the whole
 * list. Each row carries its stay's Id and, if one is set, the Id of its source episode.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Data;
using System.Data.SqlClient;
using SYLAVEL.Logg;
using SYLAVEL.Model;

namespace SYLAVEL.Støtteklient.Ado
{
    internal class OppholdTakstAdo : AdoBase
    {
        private readonly ILogger _logger;

        internal OppholdTakstAdo(ILogger logger)
        {
            _logger = logger;
        }

        internal void Lagre(IEnumerable<Opphold> oppholdsListe, long førsteLedigePrimærnøkkelTakst)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell Opphold.Takst");
            using(DataTable tabell = LagOppholdTakstTabell())
            {
                // This running key is threaded through every stay. The last value returned is not
                // used after the loop.
                long takstId = førsteLedigePrimærnøkkelTakst;
                foreach(Opphold opphold in oppholdsListe)
                {
                    takstId = LeggtilOppholdTakster(tabell, takstId, opphold.Id, opphold.Takster);
                }

                LagreTabell(tabell);
            }
            stopwatch.Stop();
            _logger.Info("Lagringstid for Opphold.Takst: " + stopwatch.Elapsed.ToString());
        }

        private DataTable LagOppholdTakstTabell()
        {
            var tabell = new DataTable("Takst");

            var kolonneId = new DataColumn("Id") { DataType = Type.GetType("System.Int64") };
            tabell.Columns.Add(kolonneId);

            var kolonneTakstnummer = new DataColumn("Takstnummer") { DataType = Type.GetType("System.String") };
            tabell.Columns.Add(kolonneTakstnummer);

            var kolonneOpprinneligEpisode = new DataColumn("OpphavEpisode_Id") { DataType = Type.GetType("System.Int64"), AllowDBNull = true };
            tabell.Columns.Add(kolonneOpprinneligEpisode);

            var kolonneOppholdId = new DataColumn("Opphold_Id") { DataType = Type.GetType("System.Int64") };
            tabell.Columns.Add(kolonneOppholdId);

            return tabell;
        }

        /// <summary>
        /// A null Takster collection adds no rows and returns id unchanged, so a stay without
        /// Takster does not shift the numbering.
        /// </summary>
        private long LeggtilOppholdTakster(DataTable tabell, long id, long oppholdId, IEnumerable<Takst> takster)
        {
            if (takster == null)
                return id;

            foreach(Takst takst in takster)
            {
                DataRow rad = tabell.NewRow();
                // Post-increment stores the current id and then advances it. For example, id 20
                // with two Takster writes 20 and 21 and returns 22.
                rad["Id"] = id++;
                rad["Opphold_Id"] = oppholdId;
                rad["Takstnummer"] = takst.Takstnummer;
                // A missing OpphavEpisode is stored as DBNull.
                rad["OpphavEpisode_Id"] = takst.OpphavEpisode != null ? takst.OpphavEpisode.Id : (object)DBNull.Value;

                tabell.Rows.Add(rad);
            }

            return id;
        }
    }
}

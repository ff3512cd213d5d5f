/*
 * Saves links from stays or special services to service pathways in one table. Lagre groups all
 * links by their Tjenesteforløp Id with ToLookup, walks tjenesteforløpListe, and adds each
 * pathway's links as rows. The row order therefore follows that list, and links whose pathway is
 * not in the list are not written. All Ids come from the linked objects, and none are generated
 * here. The filled table goes to the inherited LagreTabell, and the elapsed time is logged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Data;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using System.Data.SqlClient;

namespace SYLAVEL.Støtteklient.Ado
{
    internal class OppholdSærtjenesteTjenesteforløpKoblingAdo : AdoBase
    {
        private readonly ILogger _logger;

        public OppholdSærtjenesteTjenesteforløpKoblingAdo(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Both lists are read in full. The pathway list decides which links are saved and in what
        /// order.
        /// </summary>
        internal void Lagre(IList<OppholdSærtjenesteTjenesteforløpKobling> oppholdSærtjenesteTjenesteforløpKoblinger , IList<Tjenesteforløp> tjenesteforløpListe)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell OppholdSærtjenesteTjenesteforløpKobling");

            using (var oppholdSærtjenesteTjenesteforløpKoblingTabell = LagOppholdSærtjenesteTjenesteforløpKoblingTabell())
            {
                // ToLookup reads c.Tjenesteforløp.Id for every link up front. A lookup returns an
                // empty sequence for an unknown key, so a pathway without links adds no rows
                // instead of throwing.
                var oppholdSærtjenesteTjenesteforløpKoblingerPerTjenesteforløpLookup = oppholdSærtjenesteTjenesteforløpKoblinger.ToLookup(c => c.Tjenesteforløp.Id);

                foreach (var tjenesteforløp in tjenesteforløpListe)
                {
                    List<OppholdSærtjenesteTjenesteforløpKobling> koblingerForTjenesteforløp = oppholdSærtjenesteTjenesteforløpKoblingerPerTjenesteforløpLookup[tjenesteforløp.Id].ToList();
                    // The Id comes from the pathway in the list, which equals each link's own
                    // pathway Id because the links were grouped by that key.
                    LeggTilOppholdSærtjenesteTjenesteforløpKobling(oppholdSærtjenesteTjenesteforløpKoblingTabell, tjenesteforløp.Id, koblingerForTjenesteforløp);
                }
                LagreTabell(oppholdSærtjenesteTjenesteforløpKoblingTabell);
            }
            stopwatch.Stop();
            _logger.Info("Lagringstid for OppholdSærtjenesteTjenesteforløpKobling: " + stopwatch.Elapsed.ToString());
        }

        private DataTable LagOppholdSærtjenesteTjenesteforløpKoblingTabell()
        {
            var tabell = new DataTable("OppholdSærtjenesteTjenesteforløpKobling");

            var kolonneSærtjenesteid = new DataColumn("Særtjeneste_Id") { DataType = Type.GetType("System.Int64"), AllowDBNull = true };
            tabell.Columns.Add(kolonneSærtjenesteid);

            var kolonneOppholdId = new DataColumn("Opphold_Id") { DataType = Type.GetType("System.Int64"), AllowDBNull = true};
            tabell.Columns.Add(kolonneOppholdId);

            var kolonneTjenesteforløpId = new DataColumn("Tjenesteforløp_Id") { DataType = Type.GetType("System.Int64") };
            tabell.Columns.Add(kolonneTjenesteforløpId);

            // Rangeringsverdi is the only column declared to reject DBNull. Every other column
            // either allows DBNull explicitly or keeps the DataColumn default.
            var kolonneRangeringsverdi = new DataColumn("Rangeringsverdi") { DataType = Type.GetType("System.Int32"), AllowDBNull = false };
            tabell.Columns.Add(kolonneRangeringsverdi);

            var kolonneRegeltype = new DataColumn("Regeltype") { DataType = Type.GetType("System.String"), AllowDBNull=true };
            tabell.Columns.Add(kolonneRegeltype);

            var kolonneRegelnummer = new DataColumn("Regelnummer") { DataType = Type.GetType("System.Int64"), AllowDBNull = true };
            tabell.Columns.Add(kolonneRegelnummer);

            return tabell;
        }

        /// <summary>
        /// This method is static because it uses no instance state. It adds one row per link in the
        /// order the group yields them.
        /// </summary>
        private static void LeggTilOppholdSærtjenesteTjenesteforløpKobling(DataTable oppholdSærtjenesteTjenesteforløpKoblingTabell, long tjenesteforløpId, IEnumerable<OppholdSærtjenesteTjenesteforløpKobling> oppholdSærtjenesteTjenesteforløpKoblinger)
        {
            foreach (var oppholdSærtjenesteTjenesteforløpKobling in oppholdSærtjenesteTjenesteforløpKoblinger)
            {
                var rad = oppholdSærtjenesteTjenesteforløpKoblingTabell.NewRow();
                // A null Opphold or Særtjeneste becomes DBNull through ?. and ??. The object cast
                // gives the long? and DBNull operands a common type.
                rad["Opphold_Id"]= oppholdSærtjenesteTjenesteforløpKobling.Opphold?.Id ?? (object)DBNull.Value;
                rad["Særtjeneste_Id"]= oppholdSærtjenesteTjenesteforløpKobling.Særtjeneste?.Id ?? (object)DBNull.Value;
                rad["Tjenesteforløp_Id"] = tjenesteforløpId;
                rad["Rangeringsverdi"] = oppholdSærtjenesteTjenesteforløpKobling.Rangeringsverdi;
                // Regeltype and Regelnummer are assigned directly, without a DBNull mapping.
                rad["Regeltype"] = oppholdSærtjenesteTjenesteforløpKobling.Regeltype;
                rad["Regelnummer"]= oppholdSærtjenesteTjenesteforløpKobling.Regelnummer;

                oppholdSærtjenesteTjenesteforløpKoblingTabell.Rows.Add(rad);
            }
        }
    }
}

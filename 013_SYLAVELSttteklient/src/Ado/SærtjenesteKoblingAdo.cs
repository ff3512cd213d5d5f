/*
 * Writes the links between Særtjeneste records and an Episode or HReseptOppgjørsdata into a
 * DataTable named "EpisodeSærtjenesteKobling", then passes that table to the inherited
 * LagreTabell. Lagre first groups all links by Særtjeneste_Id. It then walks the særtjenester list
 * in order and adds each id's group through LeggTilEpisodeSærtjenesteKobling. Rows therefore come
 * out ordered by særtjeneste and, within one særtjeneste, in the input order of its links.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;

namespace SYLAVEL.Støtteklient.Ado
{
    internal class SærtjenesteKoblingAdo: AdoBase
    {
        private readonly ILogger _logger;

        public SærtjenesteKoblingAdo(ILogger logger)
        {
            _logger = logger;
        }

        internal void Lagre(IList<EpisodeSærtjenesteKobling> episodeSærtjenesteKoblinger, IList<Særtjeneste> særtjenester)
        {
            var stopwatch = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell SærtjenesteKobling");

            // Grouping once turns each later lookup into a dictionary hit instead of a scan over
            // all links. For example, links with Særtjeneste_Id 5, 5, 7 and særtjenester ordered 7
            // then 5 give one row for 7 followed by two rows for 5.
            var episodeSærtjenesteKoblingerPerSærtjeneste =
                episodeSærtjenesteKoblinger.GroupBy(x => x.Særtjeneste_Id)
                    .ToDictionary(b => b.Key, b => b.ToList());

            using (var episodeSærtjenesteKoblingTabell = LagEpisodeSærtjenesteKoblingTabell())
            {
                foreach (var særtjeneste in særtjenester)
                {
                    // The indexer throws KeyNotFoundException when a særtjeneste has no links.
                    // Links whose Særtjeneste_Id matches no særtjeneste in the list are never
                    // written.
                    var koblinger = episodeSærtjenesteKoblingerPerSærtjeneste[særtjeneste.Id];
                    LeggTilEpisodeSærtjenesteKobling(episodeSærtjenesteKoblingTabell, særtjeneste.Id, koblinger);
                }

                LagreTabell(episodeSærtjenesteKoblingTabell);
            }

            stopwatch.Stop();
            _logger.Info("Lagringstid for SærtjenesteKobling: " + stopwatch.Elapsed);
        }

        private DataTable LagEpisodeSærtjenesteKoblingTabell()
        {
            var tabell = new DataTable("EpisodeSærtjenesteKobling");
            
            var col = new DataColumn("Særtjeneste_Id") {DataType = typeof(long)};
            tabell.Columns.Add(col);
           
            col = new DataColumn("Episode_Id") {DataType = typeof(long)};
            tabell.Columns.Add(col);
            
            col = new DataColumn("Særtjenestetype") {DataType = typeof(int)};
            tabell.Columns.Add(col);
            
            col = new DataColumn("HReseptOppgjørsdata_Id") {DataType = typeof(long)};
            tabell.Columns.Add(col);

            return tabell;
        }
        private static void LeggTilEpisodeSærtjenesteKobling(DataTable episodeSærtjenesteKoblingTabell,
            long særtjenesteId, IEnumerable<EpisodeSærtjenesteKobling> episodeSærtjenesteKoblinger)
        {
            foreach (var episodeSærtjenesteKobling in episodeSærtjenesteKoblinger)
            {
                var row = episodeSærtjenesteKoblingTabell.NewRow();
                // Either reference may be missing on a link. The matching column then gets DBNull,
                // which the table accepts because AllowDBNull keeps its default.
                row["Episode_Id"] = episodeSærtjenesteKobling.Episode != null ? (object)episodeSærtjenesteKobling.Episode.Id: DBNull.Value;
                row["HReseptOppgjørsdata_Id"] = episodeSærtjenesteKobling.HReseptOppgjørsdata != null ? (object)episodeSærtjenesteKobling.HReseptOppgjørsdata?.Id: DBNull.Value;
                row["Særtjeneste_Id"] = særtjenesteId;
                row["Særtjenestetype"] = episodeSærtjenesteKobling.Særtjenestetype;

                episodeSærtjenesteKoblingTabell.Rows.Add(row);
            }
        }
    }
}

/*
 * Writes the links between særtjenester and episodes as (særtjeneste key, episode key, type) rows
 * in one batch through LagreTabell. Lagre walks the særtjenester with the same key counter
 * SærtjenesteAdo uses and picks the links whose Særtjeneste_Id equals each særtjeneste's own Id.
 * It stores those links under the newly counted key instead of that Id, so the link rows point at
 * the keys the Særtjeneste table receives.
 */
using System.Data;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;

namespace SYLAVEL.Ado
{
    internal class SærtjenesteKoblingAdo : AdoBase
    {
        private readonly ILogger _logger;

        public SærtjenesteKoblingAdo(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// The særtjeneste list and starting key must match those given to SærtjenesteAdo.Lagre, or
        /// links attach to the wrong rows. Links whose Særtjeneste_Id matches no særtjeneste in the
        /// list are not written.
        /// </summary>
        internal void Lagre(IList<EpisodeSærtjenesteKobling> episodeSærtjenesteKoblinger, IList<Særtjeneste> særtjenester, long førsteLedigePrimærnøkkelSærtjeneste)
        {
            var stopwatch = Stopwatch.StartNew();

            _logger.Info("Lagrer tabell SærtjenesteKobling");

            using (DataTable episodeSærtjenesteKoblingTabell = LagEpisodeSærtjenesteKoblingTabell())
            {
                var særtjenesteId = førsteLedigePrimærnøkkelSærtjeneste;
                foreach (Særtjeneste særtjeneste in særtjenester)
                {
                    // Where scans the whole link list once for every særtjeneste. A særtjeneste
                    // with no links adds no rows but still uses up its key.
                    IEnumerable<EpisodeSærtjenesteKobling> koblinger = episodeSærtjenesteKoblinger.Where(e => e.Særtjeneste_Id == særtjeneste.Id);
                    LeggTilEpisodeSærtjenesteKobling(episodeSærtjenesteKoblingTabell, særtjenesteId, koblinger);
                    særtjenesteId++;
                }

                LagreTabell(episodeSærtjenesteKoblingTabell);
            }

            stopwatch.Stop();
            _logger.Info("Lagringstid for SærtjenesteKobling: " + stopwatch.Elapsed);
        }

        private DataTable LagEpisodeSærtjenesteKoblingTabell()
        {
            var episodeSærtjenesteKoblingTabell = new DataTable("EpisodeSærtjenesteKobling");

            var column = new DataColumn("Særtjeneste_Id")
            {
                DataType = System.Type.GetType("System.Int64")
            };
            episodeSærtjenesteKoblingTabell.Columns.Add(column);
            
            column = new DataColumn("Episode_Id")
            {
                DataType = System.Type.GetType("System.Int64")
            };
            episodeSærtjenesteKoblingTabell.Columns.Add(column);

            column = new DataColumn("Særtjenestetype")
            {
                DataType = System.Type.GetType("System.Int32")
            };
            episodeSærtjenesteKoblingTabell.Columns.Add(column);

            return episodeSærtjenesteKoblingTabell;
        }

        /// <summary>
        /// Every link in the group gets the same særtjeneste key, and the link table has no key
        /// column of its own.
        /// </summary>
        private void LeggTilEpisodeSærtjenesteKobling(DataTable episodeSærtjenesteKoblingTabell, long særtjenesteId, IEnumerable<EpisodeSærtjenesteKobling> episodeSærtjenesteKoblinger)
        {
            foreach (EpisodeSærtjenesteKobling episodeSærtjenesteKobling in episodeSærtjenesteKoblinger)
            {
                DataRow row = episodeSærtjenesteKoblingTabell.NewRow();
                row["Episode_Id"] = episodeSærtjenesteKobling.Episode.Id;
                row["Særtjeneste_Id"] = særtjenesteId;
                row["Særtjenestetype"] = episodeSærtjenesteKobling.Særtjenestetype;
                episodeSærtjenesteKoblingTabell.Rows.Add(row);
            }
        }
    }
}

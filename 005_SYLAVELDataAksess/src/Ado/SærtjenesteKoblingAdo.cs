/*
 * Writes the links between episodes and Særtjenester to an EpisodeSærtjenesteKobling table. Lagre
 * groups all koblinger by Særtjeneste_Id into a dictionary. For each Særtjeneste in the given list
 * it fetches that group and lets LeggTilEpisodeSærtjenesteKobling append one row per kobling. The
 * filled table goes to the inherited LagreTabell; no primary key is generated, and the logged time
 * covers grouping, building and saving.
 */
using SYLAVEL.Modell;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace SYLAVEL.DataAksess.Ado
{
    [ExcludeFromCodeCoverage]
    internal class SærtjenesteKoblingAdo : AdoBase
    {
        private readonly Logg.ISylavelLogger _logger;

        public SærtjenesteKoblingAdo(Logg.ISylavelLogger logger)
        {
            _logger = logger;
        }

        internal void Lagre(IList<EpisodeSærtjenesteKobling> episodeSærtjenesteKoblinger, IList<Særtjeneste> særtjenester)
        {
            var stopWatch = System.Diagnostics.Stopwatch.StartNew();

            _logger.Info("Lagrer tabell SærtjenesteKobling");
            // Grouping runs before the table is created, so the stopwatch counts it too. Koblinger
            // whose Særtjeneste_Id matches no listed Særtjeneste are never written.
            var koblingerMap = episodeSærtjenesteKoblinger
                .GroupBy(x => x.Særtjeneste_Id)
                .ToDictionary(b => b.Key, b => b.ToList());
            using (var episodeSærtjenesteKoblingTabell = LagEpisodeSærtjenesteKoblingTabell())
            {
                foreach (var særtjeneste in særtjenester)
                {
                    // The dictionary indexer throws KeyNotFoundException for a missing key, so
                    // every Særtjeneste passed in must have at least one kobling.
                    var koblinger = koblingerMap[særtjeneste.Id];
                    LeggTilEpisodeSærtjenesteKobling(episodeSærtjenesteKoblingTabell, særtjeneste.Id, koblinger);
                }
                LagreTabell(episodeSærtjenesteKoblingTabell);
            }

            stopWatch.Stop();
            _logger.Info($"Lagringstid for SærtjenesteKobling: {stopWatch.Elapsed}");
        }

        private DataTable LagEpisodeSærtjenesteKoblingTabell()
        {
            var episodeSærtjenesteKoblingTabell = new DataTable("EpisodeSærtjenesteKobling");
            var særtjenesteIdKolonne = new DataColumn("Særtjeneste_Id") { DataType = Type.GetType("System.Int64") };
            episodeSærtjenesteKoblingTabell.Columns.Add(særtjenesteIdKolonne);

            var episodeIdKolonne = new DataColumn("Episode_Id") { DataType = Type.GetType("System.Int64") };
            episodeSærtjenesteKoblingTabell.Columns.Add(episodeIdKolonne);

            var særtjenestetypeKolonne = new DataColumn("Særtjenestetype") { DataType = Type.GetType("System.Int32") };
            episodeSærtjenesteKoblingTabell.Columns.Add(særtjenestetypeKolonne);

            var hReseptOppgjørsdataIdKolonne = new DataColumn("HReseptOppgjørsdata_Id") { DataType = Type.GetType("System.Int64") };
            episodeSærtjenesteKoblingTabell.Columns.Add(hReseptOppgjørsdataIdKolonne);

            return episodeSærtjenesteKoblingTabell;
        }

        private static void LeggTilEpisodeSærtjenesteKobling(DataTable episodeSærtjenesteKoblingTabell, long særtjenesteId, IEnumerable<EpisodeSærtjenesteKobling> episodeSærtjenesteKoblinger)
        {
            foreach (var episodeSærtjenesteKobling in episodeSærtjenesteKoblinger)
            {
                var dataRad = episodeSærtjenesteKoblingTabell.NewRow();
                dataRad["Episode_Id"] = episodeSærtjenesteKobling.Episode != null
                    ? episodeSærtjenesteKobling.Episode.Id
                    : DBNull.Value;
                // Episode and HReseptOppgjørsdata are each optional, and a null reference is
                // stored as DBNull in its id column.
                dataRad["HReseptOppgjørsdata_Id"] = episodeSærtjenesteKobling.HReseptOppgjørsdata != null
                    ? episodeSærtjenesteKobling.HReseptOppgjørsdata?.Id
                    : DBNull.Value;
                // Særtjeneste_Id is taken from the loop's Særtjeneste, which equals the grouping
                // key, rather than read back from the kobling.
                dataRad["Særtjeneste_Id"] = særtjenesteId;
                dataRad["Særtjenestetype"] = episodeSærtjenesteKobling.Særtjenestetype;
                episodeSærtjenesteKoblingTabell.Rows.Add(dataRad);
            }
        }
    }
}

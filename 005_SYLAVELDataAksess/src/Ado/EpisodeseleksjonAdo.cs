/*
 * Stores the episode selection conditions in the EpisodeseleksjonVilkår table. Lagre creates a
 * four-column DataTable and turns each condition into a row through LeggTilEpisodeSeleksjonVilkår,
 * which numbers Ids from 1. It then passes the table to LagreTabell for a bulk copy that keeps
 * those Ids, and logs the time taken.
 */
using System.Data;
using System.Diagnostics.CodeAnalysis;
using SYLAVEL.Logg;
using SYLAVEL.Modell.Konfigurasjon;

namespace SYLAVEL.DataAksess.Ado
{
    [ExcludeFromCodeCoverage]
    internal class EpisodeseleksjonAdo : AdoBase
    {
        private readonly ISylavelLogger _logger;

        internal EpisodeseleksjonAdo(ISylavelLogger logger)
        {
            _logger = logger;
        }

        internal void Lagre(IList<EpisodeseleksjonVilkår> seleksjonsListe)
        {
            var stopWatch = System.Diagnostics.Stopwatch.StartNew();
            _logger.Info("Lagrer tabell EpisodeseleksjonVilkår");

            long episodeseleksjonsId = 1;

            using var episodeseleksjonsTabell = LagEpisodeseleksjonsTabell();

            // For a list of n conditions the rows get Ids 1 through n in list order, and the
            // returned n + 1 is ignored.
            seleksjonsListe.Aggregate(episodeseleksjonsId, (current, seleksjon) => LeggTilEpisodeSeleksjonVilkår(episodeseleksjonsTabell, current, seleksjon));

            LagreTabell(episodeseleksjonsTabell);

            stopWatch.Stop();
            _logger.Info("Lagringstid for EpisodeseleksjonVilkår: " + stopWatch.Elapsed);
        }

        private DataTable LagEpisodeseleksjonsTabell()
        {
            var tabell = new DataTable("EpisodeseleksjonVilkår");
            var idKolonne = new DataColumn("Id") { DataType = System.Type.GetType("System.Int64") };
            tabell.Columns.Add(idKolonne);

            // VilkårNr and the two flag columns don't set AllowDBNull, so they keep the DataColumn
            // default, which accepts DBNull.
            var vilkårNrKolonne = new DataColumn { ColumnName = "VilkårNr", DataType = System.Type.GetType("System.Int32") };
            tabell.Columns.Add(vilkårNrKolonne);

            var erGyldigForOppholdskonstruksjonKolonne = new DataColumn { ColumnName = "ErGyldigForOppholdskonstruksjon", DataType = System.Type.GetType("System.Boolean") };
            tabell.Columns.Add(erGyldigForOppholdskonstruksjonKolonne);

            var erDominantForOppholdsbeskrivelseKolonne = new DataColumn { ColumnName = "ErDominantForOppholdsbeskrivelse", DataType = System.Type.GetType("System.Boolean") };
            tabell.Columns.Add(erDominantForOppholdsbeskrivelseKolonne);
            
            return tabell;
        }

        private long LeggTilEpisodeSeleksjonVilkår(DataTable tabell, long episodeseleksjonsId, EpisodeseleksjonVilkår episodeseleksjon)
        {
            var episodeseleksjonsRad = tabell.NewRow();
            // The current id goes into the row, and the incremented value is what the method
            // returns for the next item.
            episodeseleksjonsRad["Id"] = episodeseleksjonsId++;

            episodeseleksjonsRad["VilkårNr"] = episodeseleksjon.VilkårNr;
            episodeseleksjonsRad["ErGyldigForOppholdskonstruksjon"] = episodeseleksjon.ErGyldigForOppholdskonstruksjon;
            episodeseleksjonsRad["ErDominantForOppholdsbeskrivelse"] = episodeseleksjon.ErDominantForOppholdsbeskrivelse;

            tabell.Rows.Add(episodeseleksjonsRad);

            return episodeseleksjonsId;
        }
    }
}

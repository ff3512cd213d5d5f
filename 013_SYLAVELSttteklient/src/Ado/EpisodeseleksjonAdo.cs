/*
 * Bulk-inserts episode selection conditions into the EpisodeseleksjonVilkår table. Lagre creates a
 * DataTable of an Id column, a condition number and two flags. It adds one row per list item
 * through LeggTilEpisodeSeleksjonVilkår, then writes everything with the inherited LagreTabell and
 * logs the elapsed time.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model.Konfigurasjon;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;

namespace SYLAVEL.Støtteklient.Ado
{
    internal class EpisodeseleksjonAdo : AdoBase
    {
        private readonly ILogger _logger;

        internal EpisodeseleksjonAdo(ILogger logger)
        {
            _logger = logger;
        }

        internal void Lagre(IList<EpisodeseleksjonVilkår> seleksjonsListe)
        {
            var stopWatch = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell EpisodeseleksjonVilkår");

            // First Id handed out; the Aggregate below carries the counter so ids follow list
            // order from 1.
            long primærnøkkelNr = 1;
            using (var episodeseleksjonsTabell = LagEpisodeseleksjonsTabell())
            {
                // Each call returns the next free id. For a list of four conditions the rows get
                // ids 1 to 4, and the leftover 5 is ignored.
                seleksjonsListe.Aggregate(primærnøkkelNr, (current, seleksjon) => LeggTilEpisodeSeleksjonVilkår(episodeseleksjonsTabell, current, seleksjon));
                LagreTabell(episodeseleksjonsTabell);
            }

            stopWatch.Stop();
            _logger.Info("Lagringstid for EpisodeseleksjonVilkår: " + stopWatch.Elapsed);
        }


        /// <summary>
        /// The DataTable name and column names must match the database table, since the bulk copy
        /// maps columns by name.
        /// </summary>
        private DataTable LagEpisodeseleksjonsTabell()
        {
            var episodeseleksjonsTabell = new DataTable("EpisodeseleksjonVilkår");

            var id = new DataColumn("Id") { DataType = System.Type.GetType("System.Int64") };
            episodeseleksjonsTabell.Columns.Add(id);

            var vilkårNr = new DataColumn("VilkårNr") { DataType = System.Type.GetType("System.Int32") };
            episodeseleksjonsTabell.Columns.Add(vilkårNr);

            var erGyldigForOppholdskonstruksjon = new DataColumn("ErGyldigForOppholdskonstruksjon") { DataType = System.Type.GetType("System.Boolean") };
            episodeseleksjonsTabell.Columns.Add(erGyldigForOppholdskonstruksjon);

            var erDominantForOppholdsbeskrivelse = new DataColumn("ErDominantForOppholdsbeskrivelse") { DataType = System.Type.GetType("System.Boolean") };
            episodeseleksjonsTabell.Columns.Add(erDominantForOppholdsbeskrivelse);

            return episodeseleksjonsTabell;
        }

        /// <summary>
        /// Writes the given id into the new row and returns id + 1 as the next accumulator value.
        /// </summary>
        private long LeggTilEpisodeSeleksjonVilkår(DataTable tabell, long episodeseleksjonsId, EpisodeseleksjonVilkår episodeseleksjon)
        {
            var row = tabell.NewRow();

            row["Id"] = episodeseleksjonsId++;
            row["VilkårNr"] = episodeseleksjon.VilkårNr;
            row["ErGyldigForOppholdskonstruksjon"] = episodeseleksjon.ErGyldigForOppholdskonstruksjon;
            row["ErDominantForOppholdsbeskrivelse"] = episodeseleksjon.ErDominantForOppholdsbeskrivelse;

            tabell.Rows.Add(row);

            return episodeseleksjonsId;
        }
    }
}

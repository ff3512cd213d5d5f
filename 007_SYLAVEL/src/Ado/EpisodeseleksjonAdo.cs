/*
 * Writes the EpisodeseleksjonVilkår list to the table of that name. Each condition contributes its
 * VilkårNr and its two flags, with row Ids counted from 1 in list order. The filled table is
 * bulk-inserted through LagreTabell, and the elapsed time is logged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Ado
{
    /// <summary>
    /// Summary description for EpisodeseleksjonAdo.
    /// </summary>
    internal class EpisodeseleksjonAdo : AdoBase
    {
        private readonly ILogger _logger;

        internal EpisodeseleksjonAdo(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Lagrer alle data til databasen.
        /// </summary>
        internal void Lagre(IList<EpisodeseleksjonVilkår> seleksjonsListe)
        {
            var sw = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell EpisodeseleksjonVilkår");

            long episodeseleksjonsId = 1;
            using (DataTable episodeseleksjonsTabell = LagEpisodeseleksjonsTabell())
            {
                // The running Id starts at 1 and each added row returns the next value, so two
                // conditions become rows 1 and 2. An empty list produces an empty table and no
                // inserted rows.
                seleksjonsListe.Aggregate(episodeseleksjonsId, (current, seleksjon) => LeggTilEpisodeSeleksjonVilkår(episodeseleksjonsTabell, current, seleksjon));

                LagreTabell(episodeseleksjonsTabell);
            }
            sw.Stop();
            _logger.Info("Lagringstid for EpisodeseleksjonVilkår: " + sw.Elapsed);
        }

        #region Lag DataTable
        private DataTable LagEpisodeseleksjonsTabell()
        {
            // The table name and column names double as the destination table and the column
            // mappings in LagreTabell, so they must match the database exactly.
            var episodeseleksjonVilkår = new DataTable("EpisodeseleksjonVilkår");
            var idColumn = new DataColumn("Id") { DataType = Type.GetType("System.Int64") };
            episodeseleksjonVilkår.Columns.Add(idColumn);

            var vilkårNrColumn = new DataColumn("VilkårNr") { DataType = Type.GetType("System.Int32") };
            episodeseleksjonVilkår.Columns.Add(vilkårNrColumn);

            var erGyldigForOppholdskonstruksjonColumn = new DataColumn("ErGyldigForOppholdskonstruksjon") { DataType = Type.GetType("System.Boolean") };
            episodeseleksjonVilkår.Columns.Add(erGyldigForOppholdskonstruksjonColumn);

            var erDominantForOppholdsbeskrivelseColumn = new DataColumn("ErDominantForOppholdsbeskrivelse") { DataType = Type.GetType("System.Boolean") };
            episodeseleksjonVilkår.Columns.Add(erDominantForOppholdsbeskrivelseColumn);

            return episodeseleksjonVilkår;
        }

        private long LeggTilEpisodeSeleksjonVilkår(DataTable tabell, long episodeseleksjonsId, EpisodeseleksjonVilkår episodeseleksjon)
        {
            var row = tabell.NewRow();
            // The row takes the current Id; the incremented value is returned so Aggregate hands
            // it to the next condition.
            row["Id"] = episodeseleksjonsId++;
            row["VilkårNr"] = episodeseleksjon.VilkårNr;
            row["ErGyldigForOppholdskonstruksjon"] = episodeseleksjon.ErGyldigForOppholdskonstruksjon;
            row["ErDominantForOppholdsbeskrivelse"] = episodeseleksjon.ErDominantForOppholdsbeskrivelse;

            tabell.Rows.Add(row);

            return episodeseleksjonsId;
        }
        #endregion
    }
}

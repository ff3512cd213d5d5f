/*
 * Writes DRG calculation results to the DRGBeregningResultat table through a five-column DataTable
 * built by LagDRGBeregningResultatTabell. Both Lagre overloads share that table shape. The first
 * handles episode results and the second handles stays (opphold). Each overload either has
 * DRGBeregningFilaksess fill the table from a file or adds one row per in-memory result, then
 * writes the rows with the inherited LagreTabell while timing and logging the run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Regler;

namespace SYLAVEL.Ado
{
    internal class DrgBeregningAdo : AdoBase
    {
        private readonly ILogger _logger;

        internal DrgBeregningAdo(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Episode overload: when lagreDRGGrupperingStreng is true, resultater is not read at all
        /// and every row comes from the file reader instead.
        /// </summary>
        internal void Lagre(IEnumerable<EpisodeResultat> resultater, bool lagreDRGGrupperingStreng)
        {

            var stoppeklokke = System.Diagnostics.Stopwatch.StartNew();
            _logger.Info("Lagrer tabell Episode.DRGBeregningResultat");
            _logger.LogMemory("før lagring av tabell Episode.DRGBeregningResultat");

            using (var drgBeregningResultatTabell = LagDRGBeregningResultatTabell())
            {
                if (lagreDRGGrupperingStreng)
                {
                    LeggTilDRGBeregningResultat(drgBeregningResultatTabell);
                }
                else
                {
                    var antallEpisoder = 0;
                    foreach (var item in resultater)
                    {
                        LeggTilDRGBeregningResultat(drgBeregningResultatTabell, item.DRGBeregningResultat);
                        // The comparison sees the counter before its increment, so with
                        // LagrePerRad = 3 the intermediate save happens on the fourth item
                        // (counter 3 → 4), after that item's row has been added.
                        if (antallEpisoder++ == LagrePerRad)
                        {
                            LagreTabell(drgBeregningResultatTabell);
                        }
                    }
                }

                // Writes whatever the table holds after the branch above, covering both the
                // file-filled table and any rows added after an intermediate save.
                LagreTabell(drgBeregningResultatTabell);
            }

            stoppeklokke.Stop();
            _logger.Info("Lagringstid for Episode.DRGBeregningResultat: " + stoppeklokke.Elapsed);
            _logger.LogMemory("etter lagring av tabell Episode.DRGBeregningResultat");
        }

        /// <summary>
        /// Stay overload: unlike the episode overload, it writes the table once after all rows are
        /// added and logs memory only after saving.
        /// </summary>
        internal void Lagre(IEnumerable<Opphold> oppholdsListe, bool lagreDRGGrupperingStreng)
        {

            var stoppeklokke = System.Diagnostics.Stopwatch.StartNew();

            _logger.Info("Lagrer tabell Opphold.DRGBeregningResultat");

            using (var drgBeregningResultatTabell = LagDRGBeregningResultatTabell())
            {
                if (lagreDRGGrupperingStreng)
                {
                    LeggTilDRGBeregningResultat(drgBeregningResultatTabell, true);
                }
                else
                {
                    // Only stays whose episode count is not exactly one get rows, so stays with
                    // zero or several episodes are saved. For stays with 1, 3 and 0 episodes, the
                    // second and third are kept.
                    var utvalgteOppholdsListe =
                        oppholdsListe.Where(opphold => opphold.Episoder.Count != 1).ToList();

                    foreach (var opphold in utvalgteOppholdsListe)
                    {
                        LeggTilDRGBeregningResultat(drgBeregningResultatTabell, opphold.DRGBeregningResultat);
                    }
                }

                LagreTabell(drgBeregningResultatTabell);
            }

            stoppeklokke.Stop();
            _logger.Info("Lagringstid for Opphold.DRGBeregningResultat: " + stoppeklokke.Elapsed);
            _logger.LogMemory("etter lagring av tabell Opphold.DRGBeregningResultat");
        }


        /// <summary>
        /// Hands the table and the opphold flag to a new DRGBeregningFilaksess, which fills the
        /// table from a file; the episode overload passes false and the stay overload passes true.
        /// </summary>
        private void LeggTilDRGBeregningResultat(DataTable tabell, bool opphold = false)
        {
            var drgBeregningFilaksess = new DRGBeregningFilaksess();
            drgBeregningFilaksess.HentDRGBeregningResultatFraFil(tabell, opphold);
        }

        /// <summary>
        /// The per-result method below never sets Grupperingsstreng, so rows added there hold
        /// DBNull in that column.
        /// </summary>
        private DataTable LagDRGBeregningResultatTabell()
        {
            var tabell = new DataTable("DRGBeregningResultat");
            var idDataColumn = new DataColumn("Id") { DataType = Type.GetType("System.Int64") };
            tabell.Columns.Add(idDataColumn);
            var drgIdDataColumn = new DataColumn("DRG_Id") { DataType = Type.GetType("System.Int64") };
            tabell.Columns.Add(drgIdDataColumn);
            var grupperingsregelDataColumn = new DataColumn("Grupperingsregel") { DataType = Type.GetType("System.String") };
            tabell.Columns.Add(grupperingsregelDataColumn);
            var grupperingsstrengDataColumn = new DataColumn("Grupperingsstreng") { DataType = Type.GetType("System.String") };
            tabell.Columns.Add(grupperingsstrengDataColumn);
            var returkodeDataColumn = new DataColumn("Returkode") { DataType = Type.GetType("System.String") };
            tabell.Columns.Add(returkodeDataColumn);

            return tabell;
        }

        /// <summary>
        /// Adds one row per non-null result into the 64-bit Id and DRG_Id columns. The DRG must be
        /// non-null because its Id is read directly; a null DRG throws NullReferenceException.
        /// </summary>
        protected void LeggTilDRGBeregningResultat(DataTable tabell, DRGBeregningResultat drgBeregningResultat)
        {
            // A null result adds nothing, so items without a calculated result are skipped without
            // a row.
            if (drgBeregningResultat == null)
                return;

            var radDRGBeregningResultat = tabell.NewRow();
            radDRGBeregningResultat["Id"] = drgBeregningResultat.Id;
            radDRGBeregningResultat["DRG_Id"] = drgBeregningResultat.DRG.Id;
            radDRGBeregningResultat["Grupperingsregel"] = drgBeregningResultat.Grupperingsregel;
            radDRGBeregningResultat["Returkode"] = drgBeregningResultat.Returkode;
            tabell.Rows.Add(radDRGBeregningResultat);
        }

    }
}

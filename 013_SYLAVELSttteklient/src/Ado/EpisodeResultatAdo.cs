/*
 * Copies each EpisodeResultat into one row of an in-memory DataTable named EpisodeResultat and
 * hands the filled table to the inherited LagreTabell in a single call, logging the elapsed time.
 * LagEpisodeResultatTabell defines the 27 columns and LeggTilEpisodeResultat fills them by name,
 * so the two must change together. Nullable values are written as DBNull, and the link to a DRG
 * result is stored only as that result's Id.
 */
using System.Collections.Generic;
using System.Data;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using System.Diagnostics;

namespace SYLAVEL.Støtteklient.Ado
{
    /// <summary>
    /// Its only field is the logger, so instances can be reused across calls.
    /// </summary>
    internal class EpisodeResultatAdo : AdoBase
    {
        private readonly ILogger _logger;

        public EpisodeResultatAdo(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Unlike the episode overload in DrgBeregningAdo, this never calls LagreTabell partway
        /// through. All rows stay in memory until the single call after the loop, and no memory is
        /// logged.
        /// </summary>
        internal void Lagre(IList<EpisodeResultat> resultater)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();

            _logger.Info("Lagrer tabell Episode.EpisodeResultat");

            using (DataTable episodeResultatTabell = LagEpisodeResultatTabell())
            {
                // Each element gives exactly one row; there is no filter and no null check here.
                foreach (EpisodeResultat episodeResultat in resultater)
                {
                    LeggTilEpisodeResultat(episodeResultatTabell, episodeResultat);
                }
                // Called even when the list is empty, with a table that has columns but no rows.
                LagreTabell(episodeResultatTabell);
            }

            stopwatch.Stop();

            _logger.Info("Lagringstid for Episode.EpisodeResultat: " + stopwatch.Elapsed);
        }

        /// <summary>
        /// Column names must match the indexers in LeggTilEpisodeResultat exactly, because a
        /// missing name makes the DataRow indexer throw ArgumentException. Columns without an
        /// explicit AllowDBNull keep the DataColumn default, which allows DBNull.
        /// </summary>
        private DataTable LagEpisodeResultatTabell()
        {
            DataTable episodeResultatTabell = new DataTable("EpisodeResultat");

            // Episode_Id identifies the episode this row of results belongs to.
            DataColumn column = new DataColumn("Episode_Id") { DataType = System.Type.GetType("System.Int64") };
            episodeResultatTabell.Columns.Add(column);

            column = new DataColumn("ErPasientBosattINorge") { DataType = System.Type.GetType("System.Boolean") };
            episodeResultatTabell.Columns.Add(column);

            // The nullable Int32 columns take DBNull when the matching int? property has no value.
            column = new DataColumn("DRGGrupperingAlder") { DataType = System.Type.GetType("System.Int32"), AllowDBNull = true };
            episodeResultatTabell.Columns.Add(column);

            column = new DataColumn("ErLaboratorietjeneste") { DataType = System.Type.GetType("System.Boolean") };
            episodeResultatTabell.Columns.Add(column);

            column = new DataColumn("LOSDøgnskiller") { DataType = System.Type.GetType("System.Int32"), AllowDBNull = true };
            episodeResultatTabell.Columns.Add(column);

            column = new DataColumn("LOSDager") { DataType = System.Type.GetType("System.Int32"), AllowDBNull = true };
            episodeResultatTabell.Columns.Add(column);

            column = new DataColumn("DRGGrupperingVarighet") { DataType = System.Type.GetType("System.Int32"), AllowDBNull = true };
            episodeResultatTabell.Columns.Add(column);

            // DRGGrupperingAvslutningsmåte is a string column, and a null property value reaches
            // it as DBNull.
            column = new DataColumn("DRGGrupperingAvslutningsmåte") { DataType = System.Type.GetType("System.String"), AllowDBNull = true };
            episodeResultatTabell.Columns.Add(column);

            // Decimal column; a null LOS24Timersperioder is written as DBNull.
            column = new DataColumn("LOS24Timersperioder") { DataType = System.Type.GetType("System.Decimal"), AllowDBNull = true };
            episodeResultatTabell.Columns.Add(column);

            column = new DataColumn("ErSærfinansiert") { DataType = System.Type.GetType("System.Boolean") };
            episodeResultatTabell.Columns.Add(column);

            column = new DataColumn("ErGyldigForOppholdskonstruksjon") { DataType = System.Type.GetType("System.Boolean") };
            episodeResultatTabell.Columns.Add(column);

            column = new DataColumn("ErGyldigForOppholdsbeskrivelse") { DataType = System.Type.GetType("System.Boolean") };
            episodeResultatTabell.Columns.Add(column);

            // Spesialisering is declared Int32, and the row mapping assigns the property to it
            // without conversion.
            column = new DataColumn("Spesialisering") { DataType = System.Type.GetType("System.Int32") };
            episodeResultatTabell.Columns.Add(column);

            column = new DataColumn("ErPHVEllerTSB") { DataType = System.Type.GetType("System.Boolean") };
            episodeResultatTabell.Columns.Add(column);

            column = new DataColumn("ErGyldigForOpprettelseAvSærtjeneste") { DataType = System.Type.GetType("System.Boolean") };
            episodeResultatTabell.Columns.Add(column);

            column = new DataColumn("ErDominantForOppholdsbeskrivelse") { DataType = System.Type.GetType("System.Boolean") };
            episodeResultatTabell.Columns.Add(column);

            column = new DataColumn("ErGyldigTelemedisinskHelsehjelp") { DataType = System.Type.GetType("System.Boolean") };
            episodeResultatTabell.Columns.Add(column);

            column = new DataColumn("ErIndirekteHelsehjelp") { DataType = System.Type.GetType("System.Boolean") };
            episodeResultatTabell.Columns.Add(column);

            // No AllowDBNull is set, so the default applies, and that is what lets
            // LeggTilEpisodeResultat store DBNull here for an episode without a DRG result.
            column = new DataColumn("DRGBeregningResultat_Id") { DataType = System.Type.GetType("System.Int64") };
            episodeResultatTabell.Columns.Add(column);

            column = new DataColumn("InneholderHjemmebasertPeriotonealdialyse") { DataType = System.Type.GetType("System.Boolean") };
            episodeResultatTabell.Columns.Add(column);

            column = new DataColumn("InneholderPasientadministrertLegemiddelbehandling") { DataType = System.Type.GetType("System.Boolean") };
            episodeResultatTabell.Columns.Add(column);

            // DateTime column that stays DBNull until a first discharge-ready time exists.
            column = new DataColumn("FørsteUtskrivningsklartidspunkt") { DataType = System.Type.GetType("System.DateTime"), AllowDBNull = true };
            episodeResultatTabell.Columns.Add(column);

            column = new DataColumn("ErUtførtAvISFGodkjentAvdeling") { DataType = System.Type.GetType("System.Boolean") };
            episodeResultatTabell.Columns.Add(column);

            column = new DataColumn("ErDødVedAnkomst") { DataType = System.Type.GetType("System.Boolean") };
            episodeResultatTabell.Columns.Add(column);

            column = new DataColumn("ErIkkeReellPasientkontakt") { DataType = System.Type.GetType("System.Boolean") };
            episodeResultatTabell.Columns.Add(column);

            column = new DataColumn("ErSamarbeidsaktivitet") { DataType = System.Type.GetType("System.Boolean") };
            episodeResultatTabell.Columns.Add(column);

            column = new DataColumn("ErLysbehandling") { DataType = System.Type.GetType("System.Boolean") };
            episodeResultatTabell.Columns.Add(column);

            return episodeResultatTabell;
        }

        /// <summary>
        /// Fills one row by column name and adds it. The Boolean flags are copied directly, while
        /// nullable values go through a cast to object so that ?? can fall back to DBNull.Value.
        /// </summary>
        private void LeggTilEpisodeResultat(DataTable tabell, EpisodeResultat episodeResultat)
        {
            DataRow tabellRad = tabell.NewRow();

            tabellRad["Episode_Id"] = episodeResultat.Episode_Id;
            tabellRad["ErPasientBosattINorge"] = episodeResultat.ErPasientBosattINorge;
            // For example, DRGGrupperingAlder null gives a boxed null, so ?? yields DBNull; a
            // value such as 42 is stored as 42.
            tabellRad["DRGGrupperingAlder"] = (object)episodeResultat.DRGGrupperingAlder ?? System.DBNull.Value;
            tabellRad["ErLaboratorietjeneste"] = episodeResultat.ErLaboratorietjeneste;
            tabellRad["LOSDøgnskiller"] = (object)episodeResultat.LOSDøgnskiller ?? System.DBNull.Value;
            tabellRad["LOSDager"] = (object)episodeResultat.LOSDager ?? System.DBNull.Value;
            tabellRad["DRGGrupperingVarighet"] = (object)episodeResultat.DRGGrupperingVarighet ?? System.DBNull.Value;
            tabellRad["DRGGrupperingAvslutningsmåte"] = (object)episodeResultat.DRGGrupperingAvslutningsmåte ?? System.DBNull.Value;
            tabellRad["LOS24Timersperioder"] = (object)episodeResultat.LOS24Timersperioder ?? System.DBNull.Value;
            tabellRad["ErSærfinansiert"] = episodeResultat.ErSærfinansiert;
            tabellRad["ErGyldigForOppholdskonstruksjon"] = episodeResultat.ErGyldigForOppholdskonstruksjon;
            tabellRad["ErGyldigForOppholdsbeskrivelse"] = episodeResultat.ErGyldigForOppholdsbeskrivelse;
            tabellRad["Spesialisering"] = episodeResultat.Spesialisering;
            tabellRad["ErPHVEllerTSB"] = episodeResultat.ErPHVEllerTSB;
            tabellRad["ErGyldigForOpprettelseAvSærtjeneste"] = episodeResultat.ErGyldigForOpprettelseAvSærtjeneste;
            tabellRad["ErDominantForOppholdsbeskrivelse"] = episodeResultat.ErDominantForOppholdsbeskrivelse;
            tabellRad["ErGyldigTelemedisinskHelsehjelp"] = episodeResultat.ErGyldigTelemedisinskHelsehjelp;
            tabellRad["ErIndirekteHelsehjelp"] = episodeResultat.ErIndirekteHelsehjelp;
            // Both branches of the conditional must have type object, hence the cast on the Id. A
            // null result gives DBNull; otherwise the Id matches the Id column of the
            // DRGBeregningResultat table.
            tabellRad["DRGBeregningResultat_Id"] = episodeResultat.DRGBeregningResultat == null ? System.DBNull.Value : (object)episodeResultat.DRGBeregningResultat.Id;
            tabellRad["InneholderHjemmebasertPeriotonealdialyse"] = episodeResultat.InneholderHjemmebasertPeriotonealdialyse;
            tabellRad["InneholderPasientadministrertLegemiddelbehandling"] = episodeResultat.InneholderPasientadministrertLegemiddelbehandling;
            tabellRad["FørsteUtskrivningsklartidspunkt"] = (object)episodeResultat.FørsteUtskrivningsklartidspunkt ?? System.DBNull.Value;
            tabellRad["ErUtførtAvISFGodkjentAvdeling"] = episodeResultat.ErUtførtAvISFGodkjentAvdeling;
            tabellRad["ErDødVedAnkomst"] = episodeResultat.ErDødVedAnkomst;
            tabellRad["ErIkkeReellPasientkontakt"] = episodeResultat.ErIkkeReellPasientkontakt;
            tabellRad["ErSamarbeidsaktivitet"] = episodeResultat.ErSamarbeidsaktivitet;
            tabellRad["ErLysbehandling"] = episodeResultat.ErLysbehandling;

            // The row joins the table only here; NewRow alone does not add it.
            tabell.Rows.Add(tabellRad);
        }
    }
}

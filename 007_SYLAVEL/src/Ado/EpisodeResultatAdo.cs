/*
 * Turns a list of EpisodeResultat objects into an in-memory DataTable named EpisodeResultat, one
 * row per result, and passes that table to LagreTabell, which is inherited from AdoBase. Lagre
 * drives the flow: it builds the empty schema with LagEpisodeResultatTabell, fills it row by row
 * through LeggTilEpisodeResultat, then hands the whole table over in a single call. The column
 * names created in the schema method and the string keys used in the row method must stay
 * identical, because the DataRow indexer throws ArgumentException for an unknown column name.
 * Nullable model values are written as DBNull.Value rather than as a C# null.
 */
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using DataColumn = System.Data.DataColumn;
using SYLAVEL.Logg;
using SYLAVEL.Model;

namespace SYLAVEL.Ado
{
    internal class EpisodeResultatAdo : AdoBase
    {
        /// <summary>
        /// Used only for the progress and timing messages in Lagre and set once in the constructor.
        /// </summary>
        private readonly ILogger _logger;

        public EpisodeResultatAdo(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Builds and saves every result in one pass, and the table lives only inside the using
        /// block, so it is disposed after LagreTabell returns or throws. An empty list still
        /// produces a zero-row table that is passed to LagreTabell. A null list throws
        /// NullReferenceException in the foreach before anything is handed over.
        /// </summary>
        internal void Lagre(IList<EpisodeResultat> resultater)
        {
            // The logged time covers both building the rows and the LagreTabell call, not only the
            // save.
            var stopWatch = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell Episode.EpisodeResultat");

            using (var tabell = LagEpisodeResultatTabell())
            {
                foreach (EpisodeResultat episodeResultat in resultater)
                {
                    LeggTilEpisodeResultat(tabell, episodeResultat);
                }

                // Every row is added before this single call, so if building any row throws,
                // nothing from the list reaches LagreTabell.
                LagreTabell(tabell);
            }
            stopWatch.Stop();
            _logger.Info("Lagringstid for Episode.EpisodeResultat: " + stopWatch.Elapsed);
        }

        /// <summary>
        /// Defines the schema, meaning each column's name and CLR type. Columns marked AllowDBNull
        /// = true match the nullable values that LeggTilEpisodeResultat may write as DBNull.Value.
        /// A column added here also needs a matching assignment in LeggTilEpisodeResultat;
        /// otherwise every row keeps the column's default value, which is DBNull.Value unless one
        /// is set.
        /// </summary>
        private DataTable LagEpisodeResultatTabell()
        {
            var tabell = new DataTable("EpisodeResultat");
            var episodeId = new DataColumn("Episode_Id") { DataType = typeof(long) };
            tabell.Columns.Add(episodeId);
            var pasientBosattINorgeKolonne = new DataColumn("ErPasientBosattINorge") { DataType = typeof(bool) };
            tabell.Columns.Add(pasientBosattINorgeKolonne);
            var drgGrupperingAlderkolonne = new DataColumn("DRGGrupperingAlder") { DataType = typeof(int), AllowDBNull = true };
            tabell.Columns.Add(drgGrupperingAlderkolonne);
            var erLaboratorietjenesteKolonne = new DataColumn("ErLaboratorietjeneste") { DataType = typeof(bool) };
            tabell.Columns.Add(erLaboratorietjenesteKolonne);
            var losDøgnskillerKolonne = new DataColumn("LOSDøgnskiller") { DataType = typeof(int), AllowDBNull = true };
            tabell.Columns.Add(losDøgnskillerKolonne);
            var losDagerKolonne = new DataColumn("LOSDager") { DataType = typeof(int), AllowDBNull = true };
            tabell.Columns.Add(losDagerKolonne);
            var drgGrupperingVarighetKolonne = new DataColumn("DRGGrupperingVarighet") { DataType = typeof(int), AllowDBNull = true };
            tabell.Columns.Add(drgGrupperingVarighetKolonne);
            var drgGrupperingAvslutningsmåteKolonne = new DataColumn("DRGGrupperingAvslutningsmåte") { DataType = typeof(string), AllowDBNull = true };
            tabell.Columns.Add(drgGrupperingAvslutningsmåteKolonne);
            // Typed as decimal rather than int, so a fractional number of 24-hour periods is kept
            // as it is.
            var los24TimersperioderKolonne = new DataColumn("LOS24Timersperioder") { DataType = typeof(decimal), AllowDBNull = true };
            tabell.Columns.Add(los24TimersperioderKolonne);
            var erSærfinansiertKolonne = new DataColumn("ErSærfinansiert") { DataType = typeof(bool) };
            tabell.Columns.Add(erSærfinansiertKolonne);
            var erGyldigForOppholdskonstruksjonKolonne = new DataColumn("ErGyldigForOppholdskonstruksjon") { DataType = typeof(bool) };
            tabell.Columns.Add(erGyldigForOppholdskonstruksjonKolonne);
            var erGyldigForOppholdsbeskrivelseKolonne = new DataColumn("ErGyldigForOppholdsbeskrivelse") { DataType = typeof(bool) };
            tabell.Columns.Add(erGyldigForOppholdsbeskrivelseKolonne);
            var spesialiseringKolonne = new DataColumn("Spesialisering") { DataType = typeof(int) };
            tabell.Columns.Add(spesialiseringKolonne);
            var erPHVEllerTSBKolonne = new DataColumn("ErPHVEllerTSB") { DataType = typeof(bool) };
            tabell.Columns.Add(erPHVEllerTSBKolonne);
            var erDominantForOppholdsbeskrivelseKolonne = new DataColumn("ErDominantForOppholdsbeskrivelse") { DataType = typeof(bool) };
            tabell.Columns.Add(erDominantForOppholdsbeskrivelseKolonne);
            var erGyldigTelemedisinskHelsehjelpKolonne = new DataColumn("ErGyldigTelemedisinskHelsehjelp") { DataType = typeof(bool) };
            tabell.Columns.Add(erGyldigTelemedisinskHelsehjelpKolonne);
            var erIndirekteHelsehjelpKolonne = new DataColumn("ErIndirekteHelsehjelp") { DataType = typeof(bool) };
            tabell.Columns.Add(erIndirekteHelsehjelpKolonne);
            // Holds only the Id of the linked DRGBeregningResultat, not the object, and
            // LeggTilEpisodeResultat writes DBNull.Value here when no result is linked.
            var drgBeregningResultat_Id = new DataColumn("DRGBeregningResultat_Id") { DataType = typeof(long) };
            tabell.Columns.Add(drgBeregningResultat_Id);
            var inneholderHjemmebasertPeriotonealdialyse = new DataColumn("InneholderHjemmebasertPeriotonealdialyse") { DataType = typeof(bool) };
            tabell.Columns.Add(inneholderHjemmebasertPeriotonealdialyse);
            var inneholderPasientadministrertLegemiddelbehandling = new DataColumn("InneholderPasientadministrertLegemiddelbehandling") { DataType = typeof(bool) };
            tabell.Columns.Add(inneholderPasientadministrertLegemiddelbehandling);
            // Nullable DateTime column, and a null FørsteUtskrivningsklartidspunkt on the model is
            // written as DBNull.Value.
            var førsteUtskrivningsklartidspunkt = new DataColumn("FørsteUtskrivningsklartidspunkt") { DataType = typeof(System.DateTime), AllowDBNull = true };
            tabell.Columns.Add(førsteUtskrivningsklartidspunkt);
            var erUtførtAvISFGodkjentAvdeling = new DataColumn("ErUtførtAvISFGodkjentAvdeling") { DataType = typeof(bool) };
            tabell.Columns.Add(erUtførtAvISFGodkjentAvdeling);
            var erDødVedAnkomst = new DataColumn("ErDødVedAnkomst") { DataType = typeof(bool) };
            tabell.Columns.Add(erDødVedAnkomst);
            var erIkkeReellPasientkontakt = new DataColumn("ErIkkeReellPasientkontakt") { DataType = typeof(bool) };
            tabell.Columns.Add(erIkkeReellPasientkontakt);

            return tabell;
        }

        /// <summary>
        /// Copies one EpisodeResultat into a new row and appends it. Each nullable property uses
        /// the pattern value != null ? (object)value : DBNull.Value, because the row marks a
        /// missing value with DBNull.Value. The (object) cast gives both branches of the
        /// conditional one common type so the expression compiles.
        /// </summary>
        private void LeggTilEpisodeResultat(DataTable tabell, EpisodeResultat episodeResultat)
        {
            // NewRow only creates a row with this table's schema, and the row is not part of the
            // table until Rows.Add at the end.
            DataRow rad = tabell.NewRow();

            rad["Episode_Id"] = episodeResultat.Episode_Id;
            rad["ErPasientBosattINorge"] = episodeResultat.ErPasientBosattINorge;
            // Example: a DRGGrupperingAlder of 67 is stored as 67, and a null age is stored as
            // DBNull.Value.
            rad["DRGGrupperingAlder"] = episodeResultat.DRGGrupperingAlder != null ? (object)episodeResultat.DRGGrupperingAlder : System.DBNull.Value;
            rad["ErLaboratorietjeneste"] = episodeResultat.ErLaboratorietjeneste;
            rad["LOSDøgnskiller"] = episodeResultat.LOSDøgnskiller != null ? (object)episodeResultat.LOSDøgnskiller : System.DBNull.Value;
            rad["LOSDager"] = episodeResultat.LOSDager != null ? (object)episodeResultat.LOSDager : System.DBNull.Value;
            rad["DRGGrupperingVarighet"] = episodeResultat.DRGGrupperingVarighet != null ? (object)episodeResultat.DRGGrupperingVarighet : System.DBNull.Value;
            rad["DRGGrupperingAvslutningsmåte"] = episodeResultat.DRGGrupperingAvslutningsmåte != null ? (object)episodeResultat.DRGGrupperingAvslutningsmåte : System.DBNull.Value;
            rad["LOS24Timersperioder"] = episodeResultat.LOS24Timersperioder != null ? (object)episodeResultat.LOS24Timersperioder : System.DBNull.Value;
            rad["ErSærfinansiert"] = episodeResultat.ErSærfinansiert;
            rad["ErGyldigForOppholdskonstruksjon"] = episodeResultat.ErGyldigForOppholdskonstruksjon;
            rad["ErGyldigForOppholdsbeskrivelse"] = episodeResultat.ErGyldigForOppholdsbeskrivelse;
            rad["Spesialisering"] = episodeResultat.Spesialisering;
            rad["ErPHVEllerTSB"] = episodeResultat.ErPHVEllerTSB;
            rad["ErDominantForOppholdsbeskrivelse"] = episodeResultat.ErDominantForOppholdsbeskrivelse;
            rad["ErGyldigTelemedisinskHelsehjelp"] = episodeResultat.ErGyldigTelemedisinskHelsehjelp;
            rad["ErIndirekteHelsehjelp"] = episodeResultat.ErIndirekteHelsehjelp;
            // The null test is on the linked object rather than on a value, because reading .Id on
            // a null DRGBeregningResultat would throw NullReferenceException.
            rad["DRGBeregningResultat_Id"] = episodeResultat.DRGBeregningResultat == null ? System.DBNull.Value : (object)episodeResultat.DRGBeregningResultat.Id;
            rad["InneholderHjemmebasertPeriotonealdialyse"] = episodeResultat.InneholderHjemmebasertPeriotonealdialyse;
            rad["InneholderPasientadministrertLegemiddelbehandling"] = episodeResultat.InneholderPasientadministrertLegemiddelbehandling;
            rad["FørsteUtskrivningsklartidspunkt"] = episodeResultat.FørsteUtskrivningsklartidspunkt != null ? (object)episodeResultat.FørsteUtskrivningsklartidspunkt : System.DBNull.Value;
            rad["ErUtførtAvISFGodkjentAvdeling"] = episodeResultat.ErUtførtAvISFGodkjentAvdeling;
            rad["ErDødVedAnkomst"] = episodeResultat.ErDødVedAnkomst;
            rad["ErIkkeReellPasientkontakt"] = episodeResultat.ErIkkeReellPasientkontakt;

            // Adding the row last means that if any assignment above throws, the table stays
            // unchanged.
            tabell.Rows.Add(rad);
        }
    }
}

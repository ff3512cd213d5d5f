/*
 * Builds one in-memory DataTable of DRG grouping results for each of four owner kinds (episode,
 * stay, special service and service course) and hands it to the inherited LagreTabell, timing and
 * logging each run. Every Lagre overload creates the table from the shared twelve-column schema in
 * LagDRGBeregningResultatTabell, then fills it from one of two sources chosen by
 * lagreDRGGrupperingStreng. When the flag is true, DRGBeregningFilaksess adds rows read for the
 * matching DrgBeregningFilaksessFiltype and the passed collection is not used. When it is false,
 * each item's DRGBeregningResultat becomes a row through LeggTilDRGBeregningResultat. The table is
 * disposed when the overload returns.
 */
using System.Data;
using SYLAVEL.DataAksess;
using SYLAVEL.Logg;
using SYLAVEL.Regler;
using System.Linq;
using System.Collections.Generic;
using static SYLAVEL.Model.Enums;
using SYLAVEL.Model;
using System.Diagnostics;

namespace SYLAVEL.Støtteklient.Ado
{
    /// <summary>
    /// Holds no state besides the logger, so one instance can serve all four overloads in any
    /// order.
    /// </summary>
    internal class DrgBeregningAdo : AdoBase
    {
        private readonly ILogger _logger;

        internal DrgBeregningAdo(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Episode overload; it is the only one that logs memory before it starts and that can call
        /// LagreTabell inside its loop.
        /// </summary>
        internal void Lagre(IEnumerable<EpisodeResultat> resultater, bool lagreDRGGrupperingStreng)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();

            _logger.Info("Lagrer tabell Episode.DRGBeregningResultat");

            _logger.LogMemory("før lagring av tabell Episode.DRGBeregningResultat");

            using (DataTable episodeResultatTabell = LagDRGBeregningResultatTabell())
            {
                // On the file path resultater is not enumerated at all, so an empty or null
                // collection makes no difference there.
                if (lagreDRGGrupperingStreng)
                {
                    LeggTilDRGBeregningResultat(episodeResultatTabell, DrgBeregningFilaksessFiltype.Episode);
                }
                else
                {
                    // Counts the rows added so far, including rows skipped inside
                    // LeggTilDRGBeregningResultat because their result was null.
                    int teller = 0;
                    foreach (EpisodeResultat episodeResultat in resultater)
                    {
                        LeggTilDRGBeregningResultat(episodeResultatTabell, episodeResultat.DRGBeregningResultat);
                        // The post-increment compares the count from before this row. If
                        // LagrePerRad were 2, the checks see 0, 1 and 2, so the call runs right
                        // after the third row is added. teller is never reset, so this check is
                        // true at most once per call.
                        if (teller++ == LagrePerRad)
                        {
                            LagreTabell(episodeResultatTabell);
                        }
                    }
                }
                // Runs on both paths and also when no rows were added, for example for an empty
                // collection.
                LagreTabell(episodeResultatTabell);
            }

            stopwatch.Stop();

            _logger.Info("Lagringstid for Episode.DRGBeregningResultat: " + stopwatch.Elapsed);

            _logger.LogMemory("etter lagring av tabell Episode.DRGBeregningResultat");
        }

        /// <summary>
        /// Stay overload; it logs memory only after saving, not before.
        /// </summary>
        internal void Lagre(IEnumerable<Opphold> oppholdsListe, bool lagreDRGGrupperingStreng)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();

            _logger.Info("Lagrer tabell Opphold.DRGBeregningResultat");

            using (DataTable oppholdTabell = LagDRGBeregningResultatTabell())
            {
                if (lagreDRGGrupperingStreng)
                {
                    LeggTilDRGBeregningResultat(oppholdTabell, DrgBeregningFilaksessFiltype.Opphold);
                }
                else
                {
                    // Only stays whose Episoder count is not exactly one get a row: zero episodes
                    // or two and more. Episoder must be non-null, or Count throws here.
                    foreach (Opphold opphold in oppholdsListe.Where(opphold => opphold.Episoder.Count != 1))
                    {
                        LeggTilDRGBeregningResultat(oppholdTabell, opphold.DRGBeregningResultat);
                    }
                }
                LagreTabell(oppholdTabell);
            }

            stopwatch.Stop();

            _logger.Info("Lagringstid for Opphold.DRGBeregningResultat: " + stopwatch.Elapsed);

            _logger.LogMemory("etter lagring av tabell Opphold.DRGBeregningResultat");
        }

        /// <summary>
        /// Every special service is offered to LeggTilDRGBeregningResultat; those with a null
        /// result add no row.
        /// </summary>
        internal void Lagre(IEnumerable<Særtjeneste> særtjenester, bool lagreDRGGrupperingStreng)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();

            _logger.Info("Lagrer tabell Særtjeneste.DRGBeregningResultat");

            using (DataTable særtjenesteTabell = LagDRGBeregningResultatTabell())
            {
                if (lagreDRGGrupperingStreng)
                {
                    LeggTilDRGBeregningResultat(særtjenesteTabell, DrgBeregningFilaksessFiltype.Særtjeneste);
                }
                else
                {
                    foreach (Særtjeneste særtjeneste in særtjenester)
                    {
                        LeggTilDRGBeregningResultat(særtjenesteTabell, særtjeneste.DRGBeregningResultat);
                    }
                }
                LagreTabell(særtjenesteTabell);
            }

            stopwatch.Stop();

            _logger.Info("Lagringstid for Særtjeneste.DRGBeregningResultat: " + stopwatch.Elapsed);

            _logger.LogMemory("etter lagring av tabell Særtjeneste.DRGBeregningResultat");
        }

        /// <summary>
        /// Same flow as the special-service overload, with no filtering of the list.
        /// </summary>
        internal void Lagre(IEnumerable<Tjenesteforløp> tjenesteforløpListe, bool lagreDRGGrupperingStreng)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();

            _logger.Info("Lagrer tabell Tjenesteforløp.DRGBeregningResultat");

            using (DataTable tjenesteforløpTabell = LagDRGBeregningResultatTabell())
            {
                if (lagreDRGGrupperingStreng)
                {
                    LeggTilDRGBeregningResultat(tjenesteforløpTabell, DrgBeregningFilaksessFiltype.Tjenesteforløp);
                }
                else
                {
                    foreach (Tjenesteforløp tjenesteforløp in tjenesteforløpListe)
                    {
                        LeggTilDRGBeregningResultat(tjenesteforløpTabell, tjenesteforløp.DRGBeregningResultat);
                    }
                }
                LagreTabell(tjenesteforløpTabell);
            }

            stopwatch.Stop();

            _logger.Info("Lagringstid for Tjenesteforløp.DRGBeregningResultat: " + stopwatch.Elapsed);

            _logger.LogMemory("etter lagring av tabell Tjenesteforløp.DRGBeregningResultat");
        }

        /// <summary>
        /// A new DRGBeregningFilaksess is created on every call, and it adds its rows straight into
        /// the given table for the given file type.
        /// </summary>
        private void LeggTilDRGBeregningResultat(DataTable tabell, DrgBeregningFilaksessFiltype filtype)
        {
            DRGBeregningFilaksess drgBeregningFilaksess = new DRGBeregningFilaksess();
            drgBeregningFilaksess.HentDRGBeregningResultatFraFil(tabell, filtype);
        }

        /// <summary>
        /// LeggTilDRGBeregningResultat refers to these column names through the DataRow indexer,
        /// which throws ArgumentException for a name that is not in the table, so both methods must
        /// be changed together. Columns without AllowDBNull keep the DataColumn default, which
        /// allows DBNull.
        /// </summary>
        private DataTable LagDRGBeregningResultatTabell()
        {
            DataTable drgBeregningResultatTabell = new DataTable("DRGBeregningResultat");

            DataColumn column = new DataColumn("Id") { DataType = System.Type.GetType("System.Int64") };
            drgBeregningResultatTabell.Columns.Add(column);

            // DRG_Id, STG_Id and TFG_Id may be DBNull because the result may lack that group.
            column = new DataColumn("DRG_Id") { DataType = System.Type.GetType("System.Int64"), AllowDBNull = true };
            drgBeregningResultatTabell.Columns.Add(column);

            column = new DataColumn("Grupperingsregel") { DataType = System.Type.GetType("System.String") };
            drgBeregningResultatTabell.Columns.Add(column);

            column = new DataColumn("Grupperingsstreng") { DataType = System.Type.GetType("System.String") };
            drgBeregningResultatTabell.Columns.Add(column);

            column = new DataColumn("Returkode") { DataType = System.Type.GetType("System.String") };
            drgBeregningResultatTabell.Columns.Add(column);

            column = new DataColumn("Hoveddiagnosekategori") { DataType = System.Type.GetType("System.String") };
            drgBeregningResultatTabell.Columns.Add(column);

            // CCNivå and the two count columns reject DBNull, so Rows.Add throws
            // NoNullAllowedException for any row that leaves them unset.
            column = new DataColumn("CCNivå") { DataType = System.Type.GetType("System.Int32"), AllowDBNull = false };
            drgBeregningResultatTabell.Columns.Add(column);

            column = new DataColumn("AntallDiagnoseegenskaper") { DataType = System.Type.GetType("System.Int32"), AllowDBNull = false };
            drgBeregningResultatTabell.Columns.Add(column);

            column = new DataColumn("AntallKomplikasjonsegenskaper") { DataType = System.Type.GetType("System.Int32"), AllowDBNull = false };
            drgBeregningResultatTabell.Columns.Add(column);

            column = new DataColumn("STG_Id") { DataType = System.Type.GetType("System.Int64"), AllowDBNull = true };
            drgBeregningResultatTabell.Columns.Add(column);

            column = new DataColumn("TFG_Id") { DataType = System.Type.GetType("System.Int64"), AllowDBNull = true };
            drgBeregningResultatTabell.Columns.Add(column);

            column = new DataColumn("AndreGrupperingsegenskaper") { DataType = System.Type.GetType("System.String") };
            drgBeregningResultatTabell.Columns.Add(column);

            return drgBeregningResultatTabell;
        }

        /// <summary>
        /// Protected so that subclasses can reuse the row mapping. A null result adds nothing and
        /// returns quietly.
        /// </summary>
        protected void LeggTilDRGBeregningResultat(DataTable tabell, DRGBeregningResultat drgBeregningResultat)
        {
            if (drgBeregningResultat == null) return;
            DataRow tabellRad = tabell.NewRow();

            // This is the same Id that EpisodeResultatAdo stores in its DRGBeregningResultat_Id
            // column for the episode that owns the result.
            tabellRad["Id"] = drgBeregningResultat.Id;
            // The cast to object lets ?? combine the boxed long? with DBNull.Value. For example,
            // DRG null gives DRG?.Id null, so the cell gets DBNull.
            tabellRad["DRG_Id"] = (object)drgBeregningResultat.DRG?.Id ?? System.DBNull.Value;
            // The string values are assigned as they are, with no DBNull mapping, unlike the three
            // group Ids.
            tabellRad["Grupperingsregel"] = drgBeregningResultat.Grupperingsregel;
            tabellRad["Grupperingsstreng"] = drgBeregningResultat.Grupperingsstreng;
            tabellRad["Returkode"] = drgBeregningResultat.Returkode;
            tabellRad["Hoveddiagnosekategori"] = drgBeregningResultat.Hoveddiagnosekategori;
            tabellRad["CCNivå"] = drgBeregningResultat.CCNivå;
            tabellRad["AntallDiagnoseegenskaper"] = drgBeregningResultat.AntallDiagnoseegenskaper;
            tabellRad["AntallKomplikasjonsegenskaper"] = drgBeregningResultat.AntallKomplikasjonsegenskaper;
            tabellRad["STG_Id"] = (object)drgBeregningResultat.STG?.Id ?? System.DBNull.Value;
            tabellRad["TFG_Id"] = (object)drgBeregningResultat.TFG?.Id ?? System.DBNull.Value;
            tabellRad["AndreGrupperingsegenskaper"] = drgBeregningResultat.AndreGrupperingsegenskaper;

            // NewRow only creates a row with this table's schema; the row becomes part of the
            // table only here.
            tabell.Rows.Add(tabellRad);
        }
    }
}

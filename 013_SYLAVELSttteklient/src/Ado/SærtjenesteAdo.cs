/*
 * Copies a list of Særtjeneste objects into an in-memory DataTable named "Særtjeneste", one row
 * per item, and hands the filled table to the LagreTabell method inherited from AdoBase. Lagre
 * drives the work: it builds the empty schema with LagSærtjenesteTabell, fills it row by row
 * through LeggTilSærtjeneste, then saves and disposes the table and logs the elapsed time.
 * Nullable model values become DBNull, and related objects are reduced to their Id values.
 */
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using SYLAVEL.Logg;
using SYLAVEL.Model;

namespace SYLAVEL.Støtteklient.Ado
{
    internal class SærtjenesteAdo: AdoBase
    {
        private readonly ILogger _logger;

        public SærtjenesteAdo(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// The using block disposes the table after LagreTabell returns or throws. An empty list
        /// still yields a table with the full schema and zero rows, and that table is still passed
        /// to LagreTabell.
        /// </summary>
        internal void Lagre(IList<Særtjeneste> særtjenester)
        {
            var stopwatch = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell Særtjeneste");
            using (var særtjenesteTabell = LagSærtjenesteTabell())
            {
                foreach (var tjeneste in særtjenester)
                {
                    LeggTilSærtjeneste(særtjenesteTabell, tjeneste);
                }

                // LagreTabell is called once for the whole batch, after every row has been added,
                // not once per item.
                LagreTabell(særtjenesteTabell);
            }

            stopwatch.Stop();
            _logger.Info("Lagringstid for Særtjeneste: " + stopwatch.Elapsed);
        }

        /// <summary>
        /// Builds an empty schema of 23 typed columns. The column names are the keys that
        /// LeggTilSærtjeneste writes to, so renaming a column here without renaming it there makes
        /// the row indexer throw ArgumentException. Columns not given AllowDBNull keep the
        /// DataColumn default, which accepts DBNull.
        /// </summary>
        private DataTable LagSærtjenesteTabell()
        {
            var tabell = new DataTable("Særtjeneste");
            
            var col = new DataColumn("Id") {DataType = typeof(long)};
            tabell.Columns.Add(col);
            
            col = new DataColumn("Pasient_Id") {DataType = typeof(long)};
            tabell.Columns.Add(col);
           
            col = new DataColumn("STG_Id") {DataType = typeof(long), AllowDBNull = true};
            tabell.Columns.Add(col);
            
            col = new DataColumn("Periodetype") {DataType = typeof(string), AllowDBNull = true};
            tabell.Columns.Add(col);
            
            col = new DataColumn("Periodenummer") {DataType = typeof(int), AllowDBNull = true};
            tabell.Columns.Add(col);
            
            col = new DataColumn("PeriodeFraDato") {DataType = typeof(System.DateTime)};
            tabell.Columns.Add(col);
           
            col = new DataColumn("PeriodeTilDato") {DataType = typeof(System.DateTime)};
            tabell.Columns.Add(col);
            
            col = new DataColumn("ISFPoeng") {DataType = typeof(decimal)};
            tabell.Columns.Add(col);
           
            col = new DataColumn("ABFPoeng") {DataType = typeof(decimal)};
            tabell.Columns.Add(col);
            
            col = new DataColumn("ISFPoengAndelForventet") {DataType = typeof(decimal), AllowDBNull = true};
            tabell.Columns.Add(col);
           
            col = new DataColumn("ISFPoengAndelBeregnet") {DataType = typeof(decimal), AllowDBNull = true};
            tabell.Columns.Add(col);
            
            col = new DataColumn("ErPasientBosattINorge") {DataType = typeof(bool)};
            tabell.Columns.Add(col);
            
            col = new DataColumn("ErGyldigEnhetForISF") {DataType = typeof(bool)};
            tabell.Columns.Add(col);
            
            col = new DataColumn("ErTellendeSærtjenesteInnenPeriode") {DataType = typeof(bool)};
            tabell.Columns.Add(col);
            
            col = new DataColumn("ErTellendeISFSærtjeneste") {DataType = typeof(bool)};
            tabell.Columns.Add(col);
            
            col = new DataColumn("ErUavhengigAvTjenesteforløpForISFBeregning") {DataType = typeof(bool), AllowDBNull = true};
            tabell.Columns.Add(col);

            col = new DataColumn("Rapporteringsenhet_Id") {DataType = typeof(long), AllowDBNull = true};
            tabell.Columns.Add(col);
            
            col = new DataColumn("Kommunenummer") {DataType = typeof(string), AllowDBNull = true};
            tabell.Columns.Add(col);
            
            col = new DataColumn("Grupperingsregel") {DataType = typeof(string), AllowDBNull = true};
            tabell.Columns.Add(col);
            
            col = new DataColumn("Grupperingsstreng") {DataType = typeof(string), AllowDBNull = true};
            tabell.Columns.Add(col);

            // Tjenesteforløp_Id is the only column explicitly set to reject DBNull.
            col = new DataColumn("Tjenesteforløp_Id") {DataType = typeof(long), AllowDBNull = false};
            tabell.Columns.Add(col);
            
            col = new DataColumn("EOCRegler") {DataType = typeof(string)};
            tabell.Columns.Add(col);
            
            col = new DataColumn("DRGBeregningResultat_Id") {DataType = typeof(long)};
            tabell.Columns.Add(col);

            return tabell;
        }

        /// <summary>
        /// Fills one new row from a Særtjeneste and appends it to the table. Pasient, STG,
        /// Rapporteringsenhet and Tjenesteforløp are dereferenced without a null check, so each
        /// must be set. Otherwise a NullReferenceException stops the whole batch before LagreTabell
        /// runs.
        /// </summary>
        private void LeggTilSærtjeneste(DataTable særtjenesteTabell, Særtjeneste særtjeneste)
        {
            var row = særtjenesteTabell.NewRow();
            row["Id"] = særtjeneste.Id;
            row["Pasient_Id"] = særtjeneste.Pasient.Id;
            row["STG_Id"] = særtjeneste.STG.Id;
            // Reference-typed values fall back to DBNull through ??. The cast to object gives both
            // operands a common type.
            row["Periodetype"] = særtjeneste.Periodetype ?? (object) System.DBNull.Value;
            // Boxing a Nullable that has no value yields null, so ?? substitutes DBNull. When a
            // value is present, the boxed int is stored.
            row["Periodenummer"] = (object) særtjeneste.Periodenummer ?? System.DBNull.Value;
            // .Date drops the time of day, so a period that starts in the afternoon is stored at
            // midnight of that day.
            row["PeriodeFraDato"] = særtjeneste.PeriodeFraDato.Date;
            row["PeriodeTilDato"] = særtjeneste.PeriodeTilDato.Date;
            row["ISFPoeng"] = særtjeneste.ISFPoeng;
            row["ABFPoeng"] = særtjeneste.ABFPoeng;
            row["ISFPoengAndelForventet"] = (object)særtjeneste.ISFPoengAndelForventet ?? (object) System.DBNull.Value;
            row["ISFPoengAndelBeregnet"] = (object)særtjeneste.ISFPoengAndelBeregnet ?? (object)System.DBNull.Value;
            row["ErPasientBosattINorge"] = særtjeneste.ErPasientBosattINorge;
            row["ErGyldigEnhetForISF"] = særtjeneste.ErGyldigEnhetForISF;
            row["ErTellendeSærtjenesteInnenPeriode"] = særtjeneste.ErTellendeSærtjenesteInnenPeriode;
            row["ErTellendeISFSærtjeneste"] = særtjeneste.ErTellendeISFSærtjeneste;
            row["ErUavhengigAvTjenesteforløpForISFBeregning"] = (object)særtjeneste.ErUavhengigAvTjenesteforløpForISFBeregning ?? (object)System.DBNull.Value;
            row["Rapporteringsenhet_Id"] = særtjeneste.Rapporteringsenhet.Id;
            row["Kommunenummer"] = særtjeneste.Kommunenummer ?? (object)System.DBNull.Value;
            row["Grupperingsregel"] = særtjeneste.Grupperingsregel ?? (object)System.DBNull.Value;
            row["Grupperingsstreng"] = særtjeneste.Grupperingsstreng ?? (object)System.DBNull.Value;            
            row["Tjenesteforløp_Id"] = særtjeneste.Tjenesteforløp.Id;
            row["EOCRegler"] = særtjeneste.EOCRegler ?? (object)System.DBNull.Value;
            // A missing DRGBeregningResultat is stored as DBNull.
            row["DRGBeregningResultat_Id"] = særtjeneste.DRGBeregningResultat?.Id ?? (object)System.DBNull.Value;

            særtjenesteTabell.Rows.Add(row);
        }
    }
}

/*
 * Turns a list of special services into an in-memory DataTable named Særtjeneste and passes it to
 * LagreTabell, inherited from AdoBase, logging the table name first and the elapsed time
 * afterwards. Lagre builds the empty schema with LagSærtjenesteTabell, adds one row per item
 * through LeggTilSærtjeneste, then saves once after every row is added. The two private methods
 * must agree on column names and types, because rows are filled by column name. Nullable model
 * values become DBNull, and each required reference is read as .Id without a null check.
 */
using SYLAVEL.Modell;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;

namespace SYLAVEL.DataAksess.Ado
{
    [ExcludeFromCodeCoverage]
    internal class SærtjenesteAdo : AdoBase
    {
        /// <summary>
        /// Used only for the two timing messages in Lagre.
        /// </summary>
        private readonly Logg.ISylavelLogger _logger;

        public SærtjenesteAdo(Logg.ISylavelLogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Rows are written in list order; an empty list still builds and saves an empty table.
        /// </summary>
        internal void Lagre(IList<Særtjeneste> særtjenester)
        {
            // Started before the first log line, so the elapsed time covers building every row as
            // well as LagreTabell.
            var stopWatch = System.Diagnostics.Stopwatch.StartNew();

            _logger.Info($"Lagrer tabell {nameof(Særtjeneste)}");
            // The using block disposes the table when LagreTabell returns or throws; if anything
            // throws, the second timing message is not logged.
            using (var særtjenesteTabell = LagSærtjenesteTabell())
            {
                // A null list makes foreach throw a NullReferenceException, and so does a null
                // item when its Id is read. Either one happens before LagreTabell runs, so nothing
                // is saved.
                foreach (var særtjeneste in særtjenester)
                {
                    LeggTilSærtjeneste(særtjenesteTabell, særtjeneste);
                }
                // Runs only after every row has been added, so one failing item stops the whole
                // batch from being saved.
                LagreTabell(særtjenesteTabell);
            }

            stopWatch.Stop();
            _logger.Info($"Lagringstid for {nameof(Særtjeneste)}: {stopWatch.Elapsed}");
        }

        /// <summary>
        /// DataColumn.AllowDBNull defaults to true, so a column without the setting still accepts
        /// DBNull at table level. Of these columns, only Tjenesteforløp_Id sets it to false.
        /// </summary>
        private DataTable LagSærtjenesteTabell()
        {
            var særtjenesteTabell = new DataTable("Særtjeneste");
            // Type.GetType with a full System type name resolves to that type, so this column
            // holds long values, the same as typeof(long).
            var primærnøkkelKolonne = new DataColumn("Id") { DataType = Type.GetType("System.Int64") };
            særtjenesteTabell.Columns.Add(primærnøkkelKolonne);

            var pasientIdKolonne = new DataColumn("Pasient_Id") { DataType = Type.GetType("System.Int64") };
            særtjenesteTabell.Columns.Add(pasientIdKolonne);

            var stgIdKolonne = new DataColumn("STG_Id") { DataType = Type.GetType("System.Int64"), AllowDBNull = true };
            særtjenesteTabell.Columns.Add(stgIdKolonne);

            var periodetypeKolonne = new DataColumn("Periodetype") { DataType = Type.GetType("System.String"), AllowDBNull = true };
            særtjenesteTabell.Columns.Add(periodetypeKolonne);

            // Holds an int, matching the nullable Periodenummer written in LeggTilSærtjeneste.
            var periodenummerKolonne = new DataColumn("Periodenummer") { DataType = Type.GetType("System.Int32"), AllowDBNull = true };
            særtjenesteTabell.Columns.Add(periodenummerKolonne);

            // The period dates are required; only the date part is stored.
            var periodeFraDatoKolonne = new DataColumn("PeriodeFraDato") { DataType = Type.GetType("System.DateTime") };
            særtjenesteTabell.Columns.Add(periodeFraDatoKolonne);

            var periodeTilDatoKolonne = new DataColumn("PeriodeTilDato") { DataType = Type.GetType("System.DateTime") };
            særtjenesteTabell.Columns.Add(periodeTilDatoKolonne);

            // The point columns are decimal, so the model's decimal values are stored without any
            // change of precision in the table.
            var isfpoengKolonne = new DataColumn("ISFPoeng") { DataType = Type.GetType("System.Decimal") };
            særtjenesteTabell.Columns.Add(isfpoengKolonne);

            var abfpoengKolonne = new DataColumn("ABFPoeng") { DataType = Type.GetType("System.Decimal") };
            særtjenesteTabell.Columns.Add(abfpoengKolonne);

            var isfpoengAndelForventetKolonne = new DataColumn("ISFPoengAndelForventet") { DataType = Type.GetType("System.Decimal"), AllowDBNull = true };
            særtjenesteTabell.Columns.Add(isfpoengAndelForventetKolonne);

            var isfpoengAndelBeregnetKolonne = new DataColumn("ISFPoengAndelBeregnet") { DataType = Type.GetType("System.Decimal"), AllowDBNull = true };
            særtjenesteTabell.Columns.Add(isfpoengAndelBeregnetKolonne);

            var erPasientBosattINorgeKolonne = new DataColumn("ErPasientBosattINorge") { DataType = Type.GetType("System.Boolean") };
            særtjenesteTabell.Columns.Add(erPasientBosattINorgeKolonne);

            var erGyldigEnhetForISFKolonne = new DataColumn("ErGyldigEnhetForISF") { DataType = Type.GetType("System.Boolean") };
            særtjenesteTabell.Columns.Add(erGyldigEnhetForISFKolonne);

            var erTellendeSærtjenesteInnenPeriodeKolonne = new DataColumn("ErTellendeSærtjenesteInnenPeriode") { DataType = Type.GetType("System.Boolean") };
            særtjenesteTabell.Columns.Add(erTellendeSærtjenesteInnenPeriodeKolonne);

            var erTellendeISFSærtjenesteKolonne = new DataColumn("ErTellendeISFSærtjeneste") { DataType = Type.GetType("System.Boolean") };
            særtjenesteTabell.Columns.Add(erTellendeISFSærtjenesteKolonne);

            var erUavhengigAvTjenesteforløpForISFBeregningKolonne = new DataColumn("ErUavhengigAvTjenesteforløpForISFBeregning") {DataType = Type.GetType("System.Boolean"), AllowDBNull = true};
            særtjenesteTabell.Columns.Add(erUavhengigAvTjenesteforløpForISFBeregningKolonne);

            var rapporteringsenhetIdKolonne = new DataColumn("Rapporteringsenhet_Id") { DataType = Type.GetType("System.Int64"), AllowDBNull = true };
            særtjenesteTabell.Columns.Add(rapporteringsenhetIdKolonne);

            var kommunenummerKolonne = new DataColumn("Kommunenummer") { DataType = Type.GetType("System.String"), AllowDBNull = true };
            særtjenesteTabell.Columns.Add(kommunenummerKolonne);

            var grupperingsregelKolonne = new DataColumn("Grupperingsregel") { DataType = Type.GetType("System.String"), AllowDBNull = true };
            særtjenesteTabell.Columns.Add(grupperingsregelKolonne);

            var grupperingsstrengKolonne = new DataColumn("Grupperingsstreng") { DataType = Type.GetType("System.String"), AllowDBNull = true };
            særtjenesteTabell.Columns.Add(grupperingsstrengKolonne);

            // Every special service must belong to a care pathway; the column rejects null.
            var tjenesteforløpIdKolonne = new DataColumn("Tjenesteforløp_Id") { DataType = Type.GetType("System.Int64"), AllowDBNull = false };
            særtjenesteTabell.Columns.Add(tjenesteforløpIdKolonne);

            var eocRegler = new DataColumn("EOCRegler") { DataType = Type.GetType("System.String") };
            særtjenesteTabell.Columns.Add(eocRegler);

            // This column has no explicit AllowDBNull, so it takes the default of true and accepts
            // the DBNull written when there is no result.
            var dRGBeregningResultatIdKolonne = new DataColumn("DRGBeregningResultat_Id") { DataType = Type.GetType("System.Int64") };
            særtjenesteTabell.Columns.Add(dRGBeregningResultatIdKolonne);

            return særtjenesteTabell;
        }

        private void LeggTilSærtjeneste(DataTable særtjenesteTabell, Særtjeneste særtjeneste)
        {
            // NewRow gives a row with this table's columns that is detached until Rows.Add. Any
            // column not set here stays DBNull.
            var dataRad = særtjenesteTabell.NewRow();
            dataRad["Id"] = særtjeneste.Id;
            // Reads Pasient.Id directly, so a service without a patient throws here and the row is
            // never added.
            dataRad["Pasient_Id"] = særtjeneste.Pasient.Id;
            // STG, Pasient, Rapporteringsenhet and Tjenesteforløp are dereferenced directly, so
            // each must be set even where the column accepts null.
            dataRad["STG_Id"] = særtjeneste.STG.Id;
            // The cast to object lets ?? join a string and DBNull, which share no narrower type. A
            // null Periodetype is stored as DBNull and an empty string is stored as it is.
            dataRad["Periodetype"] = særtjeneste.Periodetype ?? (object)DBNull.Value;
            // Periodenummer is a nullable value, so ?? boxes a present number into object. For
            // example 3 is stored as 3 and null is stored as DBNull.
            dataRad["Periodenummer"] = særtjeneste.Periodenummer ?? (object)DBNull.Value;
            // .Date strips the time of day, so 14:30 on a day is stored as midnight of that day.
            dataRad["PeriodeFraDato"] = særtjeneste.PeriodeFraDato.Date;
            dataRad["PeriodeTilDato"] = særtjeneste.PeriodeTilDato.Date;
            dataRad["ISFPoeng"] = særtjeneste.ISFPoeng;
            dataRad["ABFPoeng"] = særtjeneste.ABFPoeng;
            dataRad["ISFPoengAndelForventet"] = særtjeneste.ISFPoengAndelForventet ?? (object)DBNull.Value;
            dataRad["ISFPoengAndelBeregnet"] = særtjeneste.ISFPoengAndelBeregnet ?? (object)DBNull.Value;
            // The four flags are plain bool values on the model, so each is always written as true
            // or false, never DBNull.
            dataRad["ErPasientBosattINorge"] = særtjeneste.ErPasientBosattINorge;
            dataRad["ErGyldigEnhetForISF"] = særtjeneste.ErGyldigEnhetForISF;
            dataRad["ErTellendeSærtjenesteInnenPeriode"] = særtjeneste.ErTellendeSærtjenesteInnenPeriode;
            dataRad["ErTellendeISFSærtjeneste"] = særtjeneste.ErTellendeISFSærtjeneste;
            // Unlike the four flags above, this flag is nullable, and a null value is written as
            // DBNull in a column that allows it.
            dataRad["ErUavhengigAvTjenesteforløpForISFBeregning"] = særtjeneste.ErUavhengigAvTjenesteforløpForISFBeregning ?? (object)DBNull.Value;
            dataRad["Rapporteringsenhet_Id"] = særtjeneste.Rapporteringsenhet.Id;
            dataRad["Kommunenummer"] = særtjeneste.Kommunenummer ?? (object)DBNull.Value;
            dataRad["Grupperingsregel"] = særtjeneste.Grupperingsregel ?? (object)DBNull.Value;
            dataRad["Grupperingsstreng"] = særtjeneste.Grupperingsstreng ?? (object)DBNull.Value;
            // Always a real id read from the model, so the AllowDBNull = false check on this
            // column is met whenever Tjenesteforløp is set.
            dataRad["Tjenesteforløp_Id"] = særtjeneste.Tjenesteforløp.Id;
            dataRad["EOCRegler"] = særtjeneste.EOCRegler ?? (object)DBNull.Value;
            // A missing result is stored as DBNull.
            dataRad["DRGBeregningResultat_Id"] = særtjeneste.DRGBeregningResultat?.Id ?? (object)DBNull.Value;

            // Rows.Add enforces AllowDBNull = false and throws if Tjenesteforløp_Id were DBNull.
            // Assigning a value that cannot be converted to its column's type already throws at
            // the assignment above.
            særtjenesteTabell.Rows.Add(dataRad);
        }
    }
}

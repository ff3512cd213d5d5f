/*
 * Writes a list of Tjenesteforløp objects into an in-memory DataTable named Tjenesteforløp and
 * passes that table to LagreTabell, inherited from AdoBase, logging how long it took. Lagre builds
 * the column schema once with LagTjenesteforløpTabell. It then calls LeggTilTjenesteforløp once
 * per item, which fills one row and turns empty nullable model values into DBNull. The Poeng_Id
 * column holds the Id of each item's Poeng object, and TjenesteforløpPoengAdo writes that same Id
 * into its own table. The column names are the shared contract between the schema method and the
 * row method.
 */
namespace SYLAVEL.Støtteklient.Ado
{
    using global::SYLAVEL.Logg;
    using global::SYLAVEL.Model;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;

    internal class TjenesteforløpAdo : AdoBase
    {
        private readonly ILogger _logger;

        public TjenesteforløpAdo(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Every item must have non-null Poeng, Pasient and TFG, because their Id is read without a
        /// null check. A null one throws NullReferenceException while rows are being added.
        /// </summary>
        internal void Lagre(IList<Tjenesteforløp> tjenesteforløpListe)
        {
            // The stopwatch is started before the table is built, so the logged time covers schema
            // creation, row filling and every LagreTabell call.
            Stopwatch stopPoeng = Stopwatch.StartNew();

            _logger.Info("Lagrer tabell Tjenesteforløp");
            // The using block disposes the DataTable when the method returns, so the table must
            // not be kept or used after Lagre finishes.
            using (DataTable dataTabellTjenesteforløp = LagTjenesteforløpTabell())
            {
                var i = 0;
                foreach (Tjenesteforløp tjenesteforløp in tjenesteforløpListe)
                {
                    // The row's Id and Poeng_Id come from these separate arguments rather than
                    // being read again from the object inside LeggTilTjenesteforløp.
                    LeggTilTjenesteforløp(dataTabellTjenesteforløp, tjenesteforløp.Id, tjenesteforløp, tjenesteforløp.Poeng.Id);
                    if (i++ == LagrePerRad)
                    {
                        LagreTabell(dataTabellTjenesteforløp);
                    }
                }

                // This call runs after the loop however many items there were. An empty list still
                // leads to one LagreTabell call with a table that has no rows.
                LagreTabell(dataTabellTjenesteforløp);
            }

            stopPoeng.Stop();
            _logger.Info("Lagringstid for tjenesteforløp: " + stopPoeng.Elapsed);
        }

        /// <summary>
        /// Builds the 24-column schema. The row method addresses columns by name, so renaming a
        /// column here means renaming the matching indexer key in LeggTilTjenesteforløp as well.
        /// </summary>
        private DataTable LagTjenesteforløpTabell()
        {
            var tjenesteforløpTabell = new DataTable("Tjenesteforløp");
            // Type.GetType with a fully qualified core type name such as System.Int64 resolves to
            // the same type as typeof(long).
            var dtIdTjenesteforløp = new DataColumn("Id") { DataType = Type.GetType("System.Int64") };
            tjenesteforløpTabell.Columns.Add(dtIdTjenesteforløp);

            var dtPasient_id = new DataColumn("Pasient_Id") { DataType = Type.GetType("System.Int64") };
            tjenesteforløpTabell.Columns.Add(dtPasient_id);

            var dtKommunenummer = new DataColumn("Kommunenummer") { DataType = Type.GetType("System.String"), AllowDBNull = true };
            tjenesteforløpTabell.Columns.Add(dtKommunenummer);

            // Only the date part is ever stored in this column, because the row method writes
            // StartDato.Date.
            var dtStartdato = new DataColumn("StartDato") { DataType = Type.GetType("System.DateTime") };
            tjenesteforløpTabell.Columns.Add(dtStartdato);

            var dtSluttdato = new DataColumn("SluttDato") { DataType = Type.GetType("System.DateTime"), AllowDBNull = true };
            tjenesteforløpTabell.Columns.Add(dtSluttdato);

            var dtAntOpphold = new DataColumn("AntallOpphold") { DataType = Type.GetType("System.Int32"), AllowDBNull = true };
            tjenesteforløpTabell.Columns.Add(dtAntOpphold);

            var ddtAntallSærtjenester = new DataColumn("AntallSærtjenester") { DataType = Type.GetType("System.Int32"), AllowDBNull = true };
            tjenesteforløpTabell.Columns.Add(ddtAntallSærtjenester);

            var ddtAntallOppholdISF = new DataColumn("AntallOppholdISF") { DataType = Type.GetType("System.Int32"), AllowDBNull = true };
            tjenesteforløpTabell.Columns.Add(ddtAntallOppholdISF);

            var ddtAntallSærtjenesterISF = new DataColumn("AntallSærtjenesterISF") { DataType = Type.GetType("System.Int32"), AllowDBNull = true };
            tjenesteforløpTabell.Columns.Add(ddtAntallSærtjenesterISF);


            // The schema allows DBNull here, but Lagre always passes Poeng.Id, so this column
            // never receives DBNull from the code shown.
            var ddtPoeng = new DataColumn("Poeng_Id") { DataType = Type.GetType("System.Int64"), AllowDBNull = true };
            tjenesteforløpTabell.Columns.Add(ddtPoeng);

            var ddtTFGId = new DataColumn("TFG_Id") { DataType = Type.GetType("System.Int64"), AllowDBNull = true };
            tjenesteforløpTabell.Columns.Add(ddtTFGId);

            var dtKodeUtløsendeHendelse = new DataColumn("KodeUtløsendeHendelse") { DataType = Type.GetType("System.String"), AllowDBNull = true };
            tjenesteforløpTabell.Columns.Add(dtKodeUtløsendeHendelse);

            var dtIdUtløsendeOpphold = new DataColumn("IdUtløsendeOpphold") { DataType = Type.GetType("System.Int64"), AllowDBNull = true };
            tjenesteforløpTabell.Columns.Add(dtIdUtløsendeOpphold);

            var ddtIdUtlosendeSærtjenester = new DataColumn("IdUtløsendeSærtjeneste") { DataType = Type.GetType("System.Int64"), AllowDBNull = true };
            tjenesteforløpTabell.Columns.Add(ddtIdUtlosendeSærtjenester);

            var ddtAr = new DataColumn("År") { DataType = Type.GetType("System.Int32"), AllowDBNull = true };
            tjenesteforløpTabell.Columns.Add(ddtAr);

            var dtPeriodenummer = new DataColumn("Periodenummer") { DataType = Type.GetType("System.Int32"), AllowDBNull = true };
            tjenesteforløpTabell.Columns.Add(dtPeriodenummer);

            var dtPeriodetype = new DataColumn("Periodetype") { DataType = Type.GetType("System.String"), AllowDBNull = true };
            tjenesteforløpTabell.Columns.Add(dtPeriodetype);

            var dtTFGGrupperingAlder = new DataColumn("TFGGrupperingAlder") { DataType = Type.GetType("System.Int32"), AllowDBNull = true };
            tjenesteforløpTabell.Columns.Add(dtTFGGrupperingAlder);

            var dtGrupperingsregel = new DataColumn("Grupperingsregel") { DataType = Type.GetType("System.String"), AllowDBNull = true };
            tjenesteforløpTabell.Columns.Add(dtGrupperingsregel);

            var dtTFGGrupperingVarighet = new DataColumn("TFGGrupperingVarighet") { DataType = Type.GetType("System.Int32"), AllowDBNull = true };
            tjenesteforløpTabell.Columns.Add(dtTFGGrupperingVarighet);

            var dtGrupperingsstreng = new DataColumn("Grupperingsstreng") { DataType = Type.GetType("System.String"), AllowDBNull = true };
            tjenesteforløpTabell.Columns.Add(dtGrupperingsstreng);

            var dtVarighetDager = new DataColumn("VarighetDager") { DataType = Type.GetType("System.Int32"), AllowDBNull = true };
            tjenesteforløpTabell.Columns.Add(dtVarighetDager);

            var dtVarighetDagerIsf = new DataColumn("VarighetDagerISF") { DataType = Type.GetType("System.Int32"), AllowDBNull = true };
            tjenesteforløpTabell.Columns.Add(dtVarighetDagerIsf);

            var dtDRGBeregningResultat = new DataColumn("DRGBeregningResultat_Id") { DataType = Type.GetType("System.Int64"), AllowDBNull = true };
            tjenesteforløpTabell.Columns.Add(dtDRGBeregningResultat);

            return tjenesteforløpTabell;
        }

        /// <summary>
        /// Creates a row shaped by the table's schema, fills every column by name and appends it.
        /// Nullable model members use ?? Convert.DBNull because a DataRow marks a missing value
        /// with DBNull. For example, AntallOpphold with no value stores DBNull, while a value of 3
        /// stores 3.
        /// </summary>
        private void LeggTilTjenesteforløp(DataTable tjenesteforløpTabell, long tjenesteforløpId, Tjenesteforløp tjenesteforløp, long tjenesteforløpPoengId)
        {
            DataRow drTjenesteforløp = tjenesteforløpTabell.NewRow();
            drTjenesteforløp["Id"] = tjenesteforløpId;
            // Pasient must be non-null here; a null Pasient throws before the row is added to the
            // table.
            drTjenesteforløp["Pasient_Id"] = tjenesteforløp.Pasient.Id;
            drTjenesteforløp["Kommunenummer"] = tjenesteforløp.Kommunenummer;
            // .Date drops the time of day, so a start at 14:30 is stored as midnight on the same
            // day.
            drTjenesteforløp["StartDato"] = tjenesteforløp.StartDato.Date;
            // When SluttDato has no value, ?. gives null and ?? replaces it with DBNull. Otherwise
            // only the date part is stored, the same way as StartDato.
            drTjenesteforløp["SluttDato"] = tjenesteforløp.SluttDato?.Date ?? Convert.DBNull;
            drTjenesteforløp["AntallOpphold"] = tjenesteforløp.AntallOpphold ?? Convert.DBNull;
            drTjenesteforløp["AntallSærtjenester"] = tjenesteforløp.AntallSærtjenester ?? Convert.DBNull;
            drTjenesteforløp["AntallOppholdISF"] = tjenesteforløp.AntallOppholdISF ?? Convert.DBNull;
            drTjenesteforløp["AntallSærtjenesterISF"] = tjenesteforløp.AntallSærtjenesterISF ?? Convert.DBNull;
            drTjenesteforløp["Poeng_Id"] = tjenesteforløpPoengId;
            // TFG is read without a null check, unlike DRGBeregningResultat further down.
            drTjenesteforløp["TFG_Id"] = tjenesteforløp.TFG.Id;
            drTjenesteforløp["KodeUtløsendeHendelse"] = tjenesteforløp.KodeUtløsendeHendelse;
            drTjenesteforløp["IdUtløsendeOpphold"] = tjenesteforløp.IdUtløsendeOpphold ?? Convert.DBNull;
            drTjenesteforløp["IdUtløsendeSærtjeneste"] = tjenesteforløp.IdUtløsendeSærtjeneste ?? Convert.DBNull;
            drTjenesteforløp["År"] = tjenesteforløp.År ?? Convert.DBNull;
            drTjenesteforløp["Periodenummer"] = tjenesteforløp.Periodenummer ?? Convert.DBNull;
            drTjenesteforløp["Periodetype"] = tjenesteforløp.Periodetype ?? Convert.DBNull;
            drTjenesteforløp["TFGGrupperingAlder"] = tjenesteforløp.TFGGrupperingAlder ?? Convert.DBNull;
            drTjenesteforløp["Grupperingsregel"] = tjenesteforløp.Grupperingsregel ?? Convert.DBNull;
            drTjenesteforløp["TFGGrupperingVarighet"] = tjenesteforløp.TFGGrupperingVarighet ?? Convert.DBNull;
            drTjenesteforløp["Grupperingsstreng"] = tjenesteforløp.Grupperingsstreng ?? Convert.DBNull;
            drTjenesteforløp["VarighetDager"] = tjenesteforløp.VarighetDager ?? Convert.DBNull;
            drTjenesteforløp["VarighetDagerISF"] = tjenesteforløp.VarighetDagerISF ?? Convert.DBNull;
            // DRGBeregningResultat may be null: ?. gives null and ?? stores DBNull instead of
            // throwing.
            drTjenesteforløp["DRGBeregningResultat_Id"] = tjenesteforløp.DRGBeregningResultat?.Id ?? Convert.DBNull;

            // NewRow only shapes the row after the schema. The row becomes part of the table, and
            // is seen by LagreTabell, only after Rows.Add.
            tjenesteforløpTabell.Rows.Add(drTjenesteforløp);
        }
    }
}

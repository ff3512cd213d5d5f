/*
 * Copies a list of særtjenester into a DataTable whose columns are defined here and writes them in
 * one batch through LagreTabell. Lagre hands out primary keys counting up from the first free key,
 * one per særtjeneste in list order. The Takst, Tilstand and kobling writers rebuild the same keys
 * with their own counter, so all of them must get the særtjenester in the same order and with the
 * same starting key. LagSærtjenesteTabell fixes the column names and types, and LeggTilSærtjeneste
 * fills one row per object, turning missing optional values into DBNull.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;

namespace SYLAVEL.Ado
{
    internal class SærtjenesteAdo : AdoBase
    {
        private readonly ILogger _logger;
        public SærtjenesteAdo(ILogger logger)
        {
            _logger = logger;
        }
        /// <summary>
        /// Keys are assigned by position, and the objects' own Id values are not written. Example:
        /// with first free key 500 and three særtjenester, they get keys 500, 501 and 502.
        /// </summary>
        internal void Lagre(IList<Særtjeneste> særtjenester, long førsteLedigePrimærnøkkelSærtjeneste)
        {
            var stopwatch = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell Særtjeneste");

            // The table is disposed when the block ends, so LagreTabell has to be done with it
            // before then.
            using (DataTable særtjenesteTabell = LagSærtjenesteTabell())
            {
                var særtjenesteId = førsteLedigePrimærnøkkelSærtjeneste;
                foreach (Særtjeneste særtjeneste in særtjenester)
                {
                    LeggTilSærtjeneste(særtjenesteTabell, særtjenesteId, særtjeneste);
                    særtjenesteId++;
                }

                LagreTabell(særtjenesteTabell);
            }

            stopwatch.Stop();
            _logger.Info("Lagringstid for Særtjeneste: " + stopwatch.Elapsed);
        }

        /// <summary>
        /// Every name given here must match a name LeggTilSærtjeneste writes, because the DataRow
        /// indexer throws for an unknown column name.
        /// </summary>
        private DataTable LagSærtjenesteTabell()
        {
            var særtjenesteTabell = new DataTable("Særtjeneste");

            var column = new DataColumn("Id")
            {
                DataType = System.Type.GetType("System.Int64")
            };
            særtjenesteTabell.Columns.Add(column);

            column = new DataColumn("Pasient_Id")
            {
                DataType = System.Type.GetType("System.Int64")
            };
            særtjenesteTabell.Columns.Add(column);

            column = new DataColumn("STG_Id")
            {
                DataType = System.Type.GetType("System.Int64"),
                AllowDBNull = true
            };
            særtjenesteTabell.Columns.Add(column);

            column = new DataColumn("Periodetype")
            {
                DataType = System.Type.GetType("System.String"),
                AllowDBNull = true
            };
            særtjenesteTabell.Columns.Add(column);

            column = new DataColumn("Periodenummer")
            {
                DataType = System.Type.GetType("System.Int32"),
                AllowDBNull = true
            };
            særtjenesteTabell.Columns.Add(column);

            column = new DataColumn("PeriodeFraDato")
            {
                DataType = System.Type.GetType("System.DateTime")
            };
            særtjenesteTabell.Columns.Add(column);

            column = new DataColumn("PeriodeTilDato")
            {
                DataType = System.Type.GetType("System.DateTime")
            };
            særtjenesteTabell.Columns.Add(column);

            column = new DataColumn("ISFPoeng")
            {
                DataType = System.Type.GetType("System.Decimal")
            };
            særtjenesteTabell.Columns.Add(column);

            column = new DataColumn("ABFPoeng")
            {
                DataType = System.Type.GetType("System.Decimal")
            };
            særtjenesteTabell.Columns.Add(column);

            column = new DataColumn("ErPasientBosattINorge")
            {
                DataType = System.Type.GetType("System.Boolean")
            };
            særtjenesteTabell.Columns.Add(column);

            column = new DataColumn("ErTellendeSærtjenesteInnenPeriode")
            {
                DataType = System.Type.GetType("System.Boolean")
            };
            særtjenesteTabell.Columns.Add(column);
        
            column = new DataColumn("ErTellendeISFSærtjeneste")
            {
                DataType = System.Type.GetType("System.Boolean")
            };
            særtjenesteTabell.Columns.Add(column);

            column = new DataColumn("Rapporteringsenhet_Id")
            {
                DataType = System.Type.GetType("System.Int64"),
                AllowDBNull = true
            };
            særtjenesteTabell.Columns.Add(column);

            column = new DataColumn("Kommunenummer")
            {
                DataType = System.Type.GetType("System.String"),
                AllowDBNull = true
            };
            særtjenesteTabell.Columns.Add(column);

            column = new DataColumn("Grupperingsregel")
            {
                DataType = System.Type.GetType("System.String"),
                AllowDBNull = true
            };
            særtjenesteTabell.Columns.Add(column);

            column = new DataColumn("Grupperingsstreng")
            {
                DataType = System.Type.GetType("System.String"),
                AllowDBNull = true
            };
            særtjenesteTabell.Columns.Add(column);
            return særtjenesteTabell;
        }

        /// <summary>
        /// Writes one særtjeneste into a new row. Pasient, STG and Rapporteringsenhet are
        /// dereferenced directly, so each must be set on the object.
        /// </summary>
        private void LeggTilSærtjeneste(DataTable særtjenesteTabell, long særtjenesteId, Særtjeneste særtjeneste)
        {
            DataRow row = særtjenesteTabell.NewRow();
            row["Id"] = særtjenesteId;
            row["Pasient_Id"] = særtjeneste.Pasient.Id;
            row["STG_Id"] = særtjeneste.STG.Id;
            // The (object) cast gives both operands of ?? one type, so a null string is stored as
            // DBNull.Value.
            row["Periodetype"] = (object)særtjeneste.Periodetype ?? System.DBNull.Value;
            // A nullable period number is written as its value, or as DBNull.Value when it has
            // none.
            row["Periodenummer"] = særtjeneste.Periodenummer.HasValue ? (object)særtjeneste.Periodenummer.GetValueOrDefault() : System.DBNull.Value;
            // .Date drops the time of day, so both period bounds are stored at midnight.
            row["PeriodeFraDato"] = særtjeneste.PeriodeFraDato.Date;
            row["PeriodeTilDato"] = særtjeneste.PeriodeTilDato.Date;
            row["ISFPoeng"] = særtjeneste.ISFPoeng;
            row["ABFPoeng"] = særtjeneste.ABFPoeng;
            row["ErPasientBosattINorge"] = særtjeneste.ErPasientBosattINorge;
            row["ErTellendeSærtjenesteInnenPeriode"] = særtjeneste.ErTellendeSærtjenesteInnenPeriode;
            row["ErTellendeISFSærtjeneste"] = særtjeneste.ErTellendeISFSærtjeneste;
            row["Rapporteringsenhet_Id"] = særtjeneste.Rapporteringsenhet.Id;
            // Kommunenummer, Grupperingsregel and Grupperingsstreng follow the same null-to-DBNull
            // pattern as Periodetype.
            row["Kommunenummer"] = (object)særtjeneste.Kommunenummer ?? System.DBNull.Value;
            row["Grupperingsregel"] = (object)særtjeneste.Grupperingsregel ?? System.DBNull.Value;
            row["Grupperingsstreng"] = (object)særtjeneste.Grupperingsstreng ?? System.DBNull.Value;

            // NewRow only gives the row the table's schema, and the row becomes part of the table
            // when it is added here.
            særtjenesteTabell.Rows.Add(row);
        }
    }
}

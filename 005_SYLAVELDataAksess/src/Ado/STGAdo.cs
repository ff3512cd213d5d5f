/*
 * Copies a list of STG definitions into a DataTable named STG and passes it to the inherited
 * LagreTabell, timing and logging the save. Lagre threads a running id through Aggregate. Each
 * LeggTilSTG call writes one row with the current id and returns the next, so row ids follow list
 * order as 1, 2, 3 and so on. Null string fields become DBNull, while the numeric fields are
 * copied as they are.
 */
using System.Data;
using SYLAVEL.Logg;
using SYLAVEL.Modell.Konfigurasjon;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace SYLAVEL.DataAksess.Ado
{
    [ExcludeFromCodeCoverage(Justification = "Inneholder logikk som må kjøre mot databasen for å kunne testes")]
    internal class STGAdo : AdoBase
    {
        private readonly ISylavelLogger _logger;

        internal STGAdo(ISylavelLogger logger) => _logger = logger;

        internal void Lagre(IList<STG> stgListe)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell STG");
            long id = 1;

            using (DataTable stgTabell = LagSTGTabell())
            {
                // Aggregate is used for its side effect of adding rows, and its result is not
                // kept. For three STGs the calls receive 1, 2 and 3 and the fold ends at 4. An
                // empty list adds no rows, but the empty table is still passed to LagreTabell.
                stgListe
                    .Aggregate(id, (current, stg) => LeggTilSTG(stgTabell, current, stg));

                LagreTabell(stgTabell);
            }

            stopwatch.Stop();
            _logger.Info("Lagringstid for STG: " + stopwatch.Elapsed.ToString());
        }

        /// <summary>
        /// The four string columns explicitly allow DBNull, matching the null-to-DBNull mapping in
        /// LeggTilSTG. HDGKode and STGGruppeKode are Int32, and STGBasispoeng is decimal.
        /// </summary>
        private System.Data.DataTable LagSTGTabell()
        {
            var stgTabell = new DataTable("STG");

            var idKolonne = new DataColumn("Id") { DataType = Type.GetType("System.Int64") };
            stgTabell.Columns.Add(idKolonne);

            var stgKodeKolonne = new DataColumn("STGKode") { DataType = Type.GetType("System.String"), AllowDBNull = true };
            stgTabell.Columns.Add(stgKodeKolonne);

            var stgNavnKolonne = new DataColumn("STGNavn") { DataType = Type.GetType("System.String"), AllowDBNull = true };
            stgTabell.Columns.Add(stgNavnKolonne);

            var periodeKolonne = new DataColumn("Periode") { DataType = Type.GetType("System.String"), AllowDBNull = true };
            stgTabell.Columns.Add(periodeKolonne);

            var hdgKodeKolonne = new DataColumn("HDGKode");
            hdgKodeKolonne.DataType = Type.GetType("System.Int32");
            stgTabell.Columns.Add(hdgKodeKolonne);

            var stgBasispoengKolonne = new DataColumn("STGBasispoeng");
            stgBasispoengKolonne.DataType = Type.GetType("System.Decimal");
            stgTabell.Columns.Add(stgBasispoengKolonne);

            var stgGruppeKodeKolonne = new DataColumn("STGGruppeKode");
            stgGruppeKodeKolonne.DataType = Type.GetType("System.Int32");
            stgTabell.Columns.Add(stgGruppeKodeKolonne);

            var stgGruppeNavnKolonne = new DataColumn("STGGruppeNavn") { DataType = Type.GetType("System.String"), AllowDBNull = true };
            stgTabell.Columns.Add(stgGruppeNavnKolonne);

            return stgTabell;
        }

        /// <summary>
        /// The post-increment stores stgId in the row and advances the local copy, which is
        /// returned as the next id. Called with 5, the row gets Id 5 and 6 is returned.
        /// </summary>
        private long LeggTilSTG(DataTable tabell, long stgId, STG stg)
        {
            var rad = tabell.NewRow();
            rad["Id"] = stgId++;
            rad["STGKode"] = stg.STGKode ?? (object)DBNull.Value;
            rad["STGNavn"] = stg.STGNavn ?? (object)DBNull.Value;
            rad["Periode"] = stg.Periode ?? (object)DBNull.Value;
            rad["HDGKode"] = stg.HDGKode;
            rad["STGBasispoeng"] = stg.STGBasispoeng;
            rad["STGGruppeKode"] = stg.STGGruppeKode;
            rad["STGGruppeNavn"] = stg.STGGruppeNavn ?? (object)DBNull.Value;

            tabell.Rows.Add(rad);

            return stgId;
        }
    }
}

/*
 * Copies a list of TFG definitions into a DataTable named TFG and passes it to the inherited
 * LagreTabell, timing and logging the save. Lagre folds the list with Aggregate starting at 1, and
 * LeggTilTFG writes one row per item and returns the next id, so rows get ids 1 to n in list
 * order. The code, name and period strings become DBNull when null. HDGKode, TFGBasispoeng and
 * Kostnadsvekt are copied directly.
 */
using System.Data;
using SYLAVEL.Logg;
using SYLAVEL.Modell.Konfigurasjon;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace SYLAVEL.DataAksess.Ado
{
    [ExcludeFromCodeCoverage(Justification = "Inneholder logikk som må kjøre mot databasen for å kunne testes")]
    internal class TFGAdo : AdoBase
    {
        private readonly ISylavelLogger _logger;

        internal TFGAdo(ISylavelLogger logger) => _logger = logger;

        internal void Lagre(IList<TFG> tfgListe)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell TFG");
            long id = 1;

            using (DataTable tfgTabell = LagTFGTabell())
            {
                // The seed 1 becomes the first row's id. With two items the calls receive 1 and 2
                // and the fold ends at 3, a value that is not kept. An empty list still passes an
                // empty table to LagreTabell.
                tfgListe
                    .Aggregate(id, (current, tfg) => LeggTilTFG(tfgTabell, current, tfg));

                LagreTabell(tfgTabell);
            }

            stopwatch.Stop();
            _logger.Info("Lagringstid for TFG: " + stopwatch.Elapsed.ToString());
        }

        /// <summary>
        /// TFGBasispoeng and Kostnadsvekt are decimal columns, so the values assigned to them must
        /// convert to decimal or the assignment throws.
        /// </summary>
        private System.Data.DataTable LagTFGTabell()
        {
            var tfgTabell = new DataTable("TFG");

            var idKolonne = new DataColumn("Id") { DataType = Type.GetType("System.Int64") };
            tfgTabell.Columns.Add(idKolonne);

            var tfgKodeKolonne = new DataColumn("TFGKode") { DataType = Type.GetType("System.String"), AllowDBNull = true };
            tfgTabell.Columns.Add(tfgKodeKolonne);

            var tfgNavnKolonne = new DataColumn("TFGNavn") { DataType = Type.GetType("System.String"), AllowDBNull = true };
            tfgTabell.Columns.Add(tfgNavnKolonne);

            var periodeKolonne = new DataColumn("Periode") { DataType = Type.GetType("System.String"), AllowDBNull = true };
            tfgTabell.Columns.Add(periodeKolonne);

            var hdgKodeKolonne = new DataColumn("HDGKode");
            hdgKodeKolonne.DataType = Type.GetType("System.Int32");
            tfgTabell.Columns.Add(hdgKodeKolonne);

            var tfgBasispoengKolonne = new DataColumn("TFGBasispoeng");
            tfgBasispoengKolonne.DataType = Type.GetType("System.Decimal");
            tfgTabell.Columns.Add(tfgBasispoengKolonne);

            var kostnadsvektKolonne = new DataColumn("Kostnadsvekt");
            kostnadsvektKolonne.DataType = Type.GetType("System.Decimal");
            tfgTabell.Columns.Add(kostnadsvektKolonne);

            return tfgTabell;
        }

        /// <summary>
        /// The post-increment writes tfgId into the row and returns tfgId + 1 as the id for the
        /// next item. Called with 5, the row gets Id 5 and 6 is returned.
        /// </summary>
        private long LeggTilTFG(DataTable tabell, long tfgId, TFG tfg)
        {
            var rad = tabell.NewRow();
            rad["Id"] = tfgId++;
            rad["TFGKode"] = tfg.TFGKode ?? (object)DBNull.Value;
            rad["TFGNavn"] = tfg.TFGNavn ?? (object)DBNull.Value;
            rad["Periode"] = tfg.Periode ?? (object)DBNull.Value;
            rad["HDGKode"] = tfg.HDGKode;
            rad["TFGBasispoeng"] = tfg.TFGBasispoeng;
            rad["Kostnadsvekt"] = tfg.Kostnadsvekt;

            tabell.Rows.Add(rad);

            return tfgId;
        }
    }
}

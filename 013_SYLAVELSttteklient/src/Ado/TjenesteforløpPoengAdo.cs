/*
 * Collects the Poeng object of each Tjenesteforløp into a DataTable named TjenesteforløpPoeng. It
 * passes that table to LagreTabell from AdoBase in a single call after the loop and logs the
 * elapsed time. The Id written here is the same value that TjenesteforløpAdo stores as Poeng_Id,
 * which links rows in the two tables.
 */
namespace SYLAVEL.Støtteklient.Ado
{
    using global::SYLAVEL.Logg;
    using global::SYLAVEL.Model;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using TjenesteforløpPoeng = global::SYLAVEL.Model.TjenesteforløpPoeng;

    internal class TjenesteforløpPoengAdo : AdoBase
    {
        private readonly ILogger _logger;

        public TjenesteforløpPoengAdo(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Takes an IEnumerable and walks it once. Every item's Poeng must be non-null, or
        /// LeggTilTjenesteforløpPoeng throws when it reads the Id. Unlike TjenesteforløpAdo.Lagre,
        /// there is no LagreTabell call inside the loop, so all rows stay in memory until the
        /// single call after it.
        /// </summary>
        internal void Lagre(IEnumerable<Tjenesteforløp> tjenesteforløpListe)
        {
            Stopwatch stopPoeng = Stopwatch.StartNew();

            _logger.Info("Lagrer tabell TjenesteforløpPoeng");
            using (DataTable dataTabellTjenesteforløpPoeng = LagTjenesteforløpdPoengTabell())
            {
                foreach (Tjenesteforløp tjenesteforløp in tjenesteforløpListe)
                {
                    LeggTilTjenesteforløpPoeng(dataTabellTjenesteforløpPoeng, tjenesteforløp.Poeng);
                }

                LagreTabell(dataTabellTjenesteforløpPoeng);
            }

            stopPoeng.Stop();
            _logger.Info("Lagringstid forTjenesteforløpPoeng: " + stopPoeng.Elapsed);
        }

        /// <summary>
        /// Seven columns: the long Id, five decimal point values and one boolean flag. Their names
        /// must match the keys used in LeggTilTjenesteforløpPoeng.
        /// </summary>
        private DataTable LagTjenesteforløpdPoengTabell()
        {
            var poengTabell = new DataTable("TjenesteforløpPoeng");
            var dtId = new DataColumn("Id") { DataType = Type.GetType("System.Int64") };
            poengTabell.Columns.Add(dtId);

            var dtTFGBasisPoeng = new DataColumn("TFGBasisPoeng") { DataType = Type.GetType("System.Decimal") };
            poengTabell.Columns.Add(dtTFGBasisPoeng);

            var dtSumABFPoengDeltjenesterTotalt = new DataColumn("SumABFPoengDeltjenesterTotalt") { DataType = Type.GetType("System.Decimal") };
            poengTabell.Columns.Add(dtSumABFPoengDeltjenesterTotalt);

            var dtSumABFPoengDeltjenesterISF = new DataColumn("SumABFPoengDeltjenesterISF") { DataType = Type.GetType("System.Decimal") };
            poengTabell.Columns.Add(dtSumABFPoengDeltjenesterISF);

            var dtISFPoeng = new DataColumn("ISFPoeng") { DataType = Type.GetType("System.Decimal") };
            poengTabell.Columns.Add(dtISFPoeng);

            var dtABFPoeng = new DataColumn("ABFPoeng") { DataType = Type.GetType("System.Decimal") };
            poengTabell.Columns.Add(dtABFPoeng);

            var dtErTellendeISFeTjenesteforløp = new DataColumn("ErTellendeISFTjenesteforløp") { DataType = Type.GetType("System.Boolean") };
            poengTabell.Columns.Add(dtErTellendeISFeTjenesteforløp);

            return poengTabell;
        }

        /// <summary>
        /// Copies each property straight into the row with no DBNull mapping. Every column
        /// therefore gets the value exactly as the model holds it.
        /// </summary>
        private void LeggTilTjenesteforløpPoeng(DataTable tabell, TjenesteforløpPoeng poeng)
        {
            DataRow drPoeng = tabell.NewRow();
            drPoeng["Id"] = poeng.Id;
            drPoeng["TFGBasisPoeng"] = poeng.TFGBasisPoeng;
            drPoeng["SumABFPoengDeltjenesterTotalt"] = poeng.SumABFPoengDeltjenesterTotalt;
            drPoeng["SumABFPoengDeltjenesterISF"] = poeng.SumABFPoengDeltjenesterISF;
            drPoeng["ISFPoeng"] = poeng.ISFPoeng;
            drPoeng["ABFPoeng"] = poeng.ABFPoeng;
            drPoeng["ErTellendeISFTjenesteforløp"] = poeng.ErTellendeISFTjenesteforløp;

            tabell.Rows.Add(drPoeng);
        }
    }
}

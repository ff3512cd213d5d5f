/*
 * Writes HelsepersonellOgDRGKombinasjoner entries to the table of that name. Each pairing of a DRG
 * code with a Helsepersonellkategori becomes one row with an Id counted from 1. The table is
 * bulk-inserted through LagreTabell, and the elapsed time is logged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using SYLAVEL.Logg;
using SYLAVEL.Model.Konfigurasjon;
using System.Linq;

namespace SYLAVEL.Ado
{
    /// <summary>
    /// Summary description for HelsepersonellOgDRGKombinasjonerAdo.
    /// </summary>
    internal class HelsepersonellOgDRGKombinasjonerAdo : AdoBase
    {
        private readonly ILogger _logger;

        internal HelsepersonellOgDRGKombinasjonerAdo(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Lagrer alle data til databasen.
        /// </summary>
        internal void Lagre(IList<HelsepersonellOgDRGKombinasjoner> helsepersonellOgDRGListe)
        {
            var sw = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell HelsepersonellOgDRGKombinasjoner");

            long helsepersonellOgDRGId = 1;
            using (DataTable helsepersonellOgDRGTabell = LagHelsepersonellOgDRGTabell())
            {
                // The seed 1 is the first row's Id and every call returns the next, so entries are
                // numbered in list order. An empty list writes nothing.
                helsepersonellOgDRGListe.Aggregate(helsepersonellOgDRGId, (current, helsepersonellOgDrg) => LeggTilHelsepersonellOgDRG(helsepersonellOgDRGTabell, current, helsepersonellOgDrg));

                LagreTabell(helsepersonellOgDRGTabell);
            }
            sw.Stop();
            _logger.Info("Lagringstid for HelsepersonellOgDRGKombinasjoner: " + sw.Elapsed);
        }

        #region Lag DataTable
        private DataTable LagHelsepersonellOgDRGTabell()
        {
            var helsepersonellOgDRGe = new DataTable("HelsepersonellOgDRGKombinasjoner");
            var idColumn = new DataColumn("Id") { DataType = Type.GetType("System.Int64") };
            helsepersonellOgDRGe.Columns.Add(idColumn);

            var drgKodeColumn = new DataColumn("DRGKode") { DataType = Type.GetType("System.String"), AllowDBNull = true };
            helsepersonellOgDRGe.Columns.Add(drgKodeColumn);

            // The local variable name differs from the column; only the column name
            // "Helsepersonellkategori" matters for the by-name mapping.
            var forkortelseColumn = new DataColumn("Helsepersonellkategori") { DataType = Type.GetType("System.String") };
            helsepersonellOgDRGe.Columns.Add(forkortelseColumn);
            return helsepersonellOgDRGe;
        }

        private long LeggTilHelsepersonellOgDRG(DataTable tabell, long helsepersonellOgDRGId, HelsepersonellOgDRGKombinasjoner helsepersonellOgDrg)
        {
            var row = tabell.NewRow();
            row["Id"] = helsepersonellOgDRGId++;
            // Only DRGKode gets the DBNull substitution; Helsepersonellkategori is assigned as it
            // comes.
            row["DRGKode"] = helsepersonellOgDrg.DRGKode ?? (object)DBNull.Value;
            row["Helsepersonellkategori"] = helsepersonellOgDrg.Helsepersonellkategori;
            tabell.Rows.Add(row);
            return helsepersonellOgDRGId;
        }
        #endregion
    }
}

/*
 * Writes EnhetOgDRGKombinasjoner entries to the table of that name. Each entry becomes one row
 * with an Id numbered from 1 in list order, and the filled table goes through the base class bulk
 * insert. The time taken is logged.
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
    /// Summary description for EnhetOgDRGKombinasjonerAdo.
    /// </summary>
    internal class EnhetOgDRGKombinasjonerAdo : AdoBase
    {
        private readonly ILogger _logger;

        internal EnhetOgDRGKombinasjonerAdo(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Lagrer alle data til databasen.
        /// </summary>
        internal void Lagre(IList<EnhetOgDRGKombinasjoner> enhetOgDRGListe)
        {
            var sw = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell EnhetOgDRGKombinasjoner");

            long enhetOgDRGId = 1;
            using (DataTable enhetOgDRGTabell = LagEnhetOgDRGTabell())
            {
                // Each LeggTilEnhetOgDRG call returns the Id after the one it used, so a list of
                // three entries is numbered 1, 2 and 3. An empty list writes no rows.
                enhetOgDRGListe.Aggregate(enhetOgDRGId, (current, enhetOgDrg) => LeggTilEnhetOgDRG(enhetOgDRGTabell, current, enhetOgDrg));

                LagreTabell(enhetOgDRGTabell);
            }
            sw.Stop();
            _logger.Info("Lagringstid for EnhetOgDRGKombinasjoner: " + sw.Elapsed);
        }

        #region Lag DataTable
        private DataTable LagEnhetOgDRGTabell()
        {
            // Column order here does not affect the insert, because LagreTabell maps columns by
            // name.
            var enhetOgDRGe = new DataTable("EnhetOgDRGKombinasjoner");
            var idColumn = new DataColumn("Id") { DataType = Type.GetType("System.Int64") };
            enhetOgDRGe.Columns.Add(idColumn);

            var drgTjenestetypeColumn = new DataColumn("DRGTjenestetype") { DataType = Type.GetType("System.String"), AllowDBNull = true };
            enhetOgDRGe.Columns.Add(drgTjenestetypeColumn);

            var organisasjonsnummerColumn = new DataColumn("Organisasjonsnummer") { DataType = Type.GetType("System.String"), AllowDBNull = true };
            enhetOgDRGe.Columns.Add(organisasjonsnummerColumn);
            return enhetOgDRGe;
        }

        private long LeggTilEnhetOgDRG(DataTable tabell, long enhetOgDRGId, EnhetOgDRGKombinasjoner enhetOgDRG)
        {
            var row = tabell.NewRow();
            row["Id"] = enhetOgDRGId++;
            // A null string is stored as DBNull so the column receives SQL NULL; the object cast
            // lets ?? combine a string with DBNull.Value.
            row["DRGTjenestetype"] = enhetOgDRG.DRGTjenestetype ?? (object)DBNull.Value;
            row["Organisasjonsnummer"] = enhetOgDRG.Organisasjonsnummer ?? (object)DBNull.Value;
            tabell.Rows.Add(row);
            return enhetOgDRGId;
        }
        #endregion
    }
}

/*
 * Writes Kode rows for the tilstander and prosedyrer of opphold, or for the tilstander of
 * særtjenester, into a DataTable named Kode and passes it to LagreTabell. Each Lagre overload
 * starts its counters at the first free keys it is given. LeggTilKoder numbers the codes and
 * returns the next free code id, so numbering continues without gaps across all owners. Tilstand
 * and prosedyre ids are not read from the model but counted from the owners visited so far, so the
 * traversal order decides which owner each code row points to.
 */
using System.Collections.Generic;
using System.Data;
using DataColumn = System.Data.DataColumn;
using System.Diagnostics;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;

namespace SYLAVEL.Ado
{
    internal class KodeAdo : AdoBase
    {
        private readonly ILogger _logger;

        internal KodeAdo(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Visits each opphold's tilstander first and then its prosedyrer before moving on to the
        /// next opphold, and the tilstand and prosedyre counters carry on across opphold. Example:
        /// with kode starting at 100 and tilstand at 10, suppose the first opphold has two
        /// tilstander with two codes and one code. The rows then get Ids 100 and 101 with
        /// Tilstand_Id 10, then 102 with Tilstand_Id 11, and the next code id is 103.
        /// </summary>
        internal void Lagre(IEnumerable<Opphold> oppholdsListe, long førsteLedigePrimærnøkkelKode, long førsteLedigePrimærnøkkelTilstand, long førsteLedigePrimærnøkkelProsedyre)
        {
            var stopWatch = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell Opphold.Kode");
            using (var outputTabell = LagKodeTabell())
            {
                var kodeId = førsteLedigePrimærnøkkelKode;
                var tilstandId = førsteLedigePrimærnøkkelTilstand;
                var prosedyreId = førsteLedigePrimærnøkkelProsedyre;

                foreach (Opphold opphold in oppholdsListe)
                {
                    foreach (Tilstand tilstand in opphold.Tilstander)
                    {
                        kodeId = LeggTilKoder(outputTabell, kodeId, tilstand.Koder, null, tilstandId);
                        // Advanced once per tilstand even when it has no codes, so an empty
                        // tilstand still uses up an id.
                        tilstandId++;
                    }

                    foreach (Prosedyre prosedyre in opphold.Prosedyrer)
                    {
                        kodeId = LeggTilKoder(outputTabell, kodeId, prosedyre.Koder, prosedyreId, null);
                        // Advanced per prosedyre in the same way, including for prosedyrer without
                        // codes.
                        prosedyreId++;
                    }
                }

                LagreTabell(outputTabell);
            }
            stopWatch.Stop();
            _logger.Info("Lagringstid for Opphold.Kode: " + stopWatch.Elapsed);
        }

        /// <summary>
        /// Særtjeneste variant that flattens the tilstander of all særtjenester in list order and
        /// numbers them from the given first tilstand key. No prosedyre id is passed, so
        /// Prosedyre_Id is DBNull.Value in every row it writes.
        /// </summary>
        internal void Lagre(IList<Særtjeneste> særtjenester, long førsteLedigePrimærnøkkelKode, long førsteLedigePrimærnøkkelTilstand)
        {
            var stopWatch = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell Særtjeneste.Kode");
            using (var outputTabell = LagKodeTabell())
            {
                var kodeId = førsteLedigePrimærnøkkelKode;
                var tilstandId = førsteLedigePrimærnøkkelTilstand;

                foreach (Tilstand tilstand in særtjenester.SelectMany(særtjeneste => særtjeneste.Tilstander))
                {
                    kodeId = LeggTilKoder(outputTabell, kodeId, tilstand.Koder, null, tilstandId);
                    tilstandId++;
                }

                LagreTabell(outputTabell);
            }
            stopWatch.Stop();
            _logger.Info("Lagringstid for Særtjeneste.Kode: " + stopWatch.Elapsed);
        }

        private DataTable LagKodeTabell()
        {
            var tabell = new DataTable("Kode");
            var idKolonne = new DataColumn("Id") { DataType = typeof(long) };
            tabell.Columns.Add(idKolonne);
            var kodeKolonne = new DataColumn("KodeNr") { DataType = typeof(int) };
            tabell.Columns.Add(kodeKolonne);
            var verdiKolonne = new DataColumn("Verdi") { DataType = typeof(string), AllowDBNull = true };
            tabell.Columns.Add(verdiKolonne);
            var kodeverkKolonne = new DataColumn("Kodeverk") { DataType = typeof(string), AllowDBNull = true };
            tabell.Columns.Add(kodeverkKolonne);
            var prosedyreIdKolonne = new DataColumn("Prosedyre_Id") { DataType = typeof(long) };
            tabell.Columns.Add(prosedyreIdKolonne);
            var tilstandIdKolonne = new DataColumn("Tilstand_Id") { DataType = typeof(long) };
            tabell.Columns.Add(tilstandIdKolonne);

            return tabell;
        }

        /// <summary>
        /// Appends one row per code with consecutive Ids starting at kodeId and returns the id
        /// after the last one used, which is kodeId unchanged when koder is empty. Every call in
        /// this class passes exactly one of prosedyreId and tilstandId as null, and that column
        /// becomes DBNull.Value.
        /// </summary>
        private long LeggTilKoder(DataTable tabell, long kodeId, IEnumerable<Kode> koder, long? prosedyreId, long? tilstandId)
        {
            foreach (Kode kode in koder)
            {
                DataRow rad = tabell.NewRow();

                rad["Id"] = kodeId++;
                rad["KodeNr"] = kode.KodeNr;
                rad["Verdi"] = kode.Verdi;
                rad["Kodeverk"] = kode.Kodeverk != null ? (object)kode.Kodeverk : System.DBNull.Value;
                rad["Prosedyre_Id"] = prosedyreId != null ? (object)prosedyreId : System.DBNull.Value;
                rad["Tilstand_Id"] = tilstandId != null ? (object)tilstandId : System.DBNull.Value;

                tabell.Rows.Add(rad);
            }

            return kodeId;
        }
    }
}

/*
 * Writes the Helseperson entries of each opphold as rows of a DataTable named Helseperson and
 * passes the table to LagreTabell. Lagre keeps two counters. One is a Helseperson id, which
 * LeggTilOppholdHelsepersoner advances per row and returns. The other is an opphold id, taken from
 * the opphold's own Id when inndatatype is "Opphold" and assigned by position from the given first
 * key otherwise.
 */
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using DataColumn = System.Data.DataColumn;
using SYLAVEL.Logg;
using SYLAVEL.Model;

namespace SYLAVEL.Ado
{
    internal class OppholdHelsepersonAdo : AdoBase
    {
        private readonly ILogger _logger;

        internal OppholdHelsepersonAdo(ILogger logger)
        {
            _logger = logger;
        }

        internal void Lagre(IEnumerable<Opphold> oppholdsListe, string inndatatype, long førsteLedigePrimærnøkkelHelseperson, long førsteLedigePrimærnøkkelOpphold)
        {
            var stopWatch = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell Opphold.Helseperson");
            using (var outputTabell = LagOppholdHelsepersonTabell())
            {
                var helsepersonId = førsteLedigePrimærnøkkelHelseperson;
                var oppholdId = førsteLedigePrimærnøkkelOpphold;
                foreach (Opphold opphold in oppholdsListe)
                {
                    if (inndatatype == "Opphold")
                    {
                        oppholdId = opphold.Id;
                    }

                    // The returned value is the next free Helseperson id, so numbering continues
                    // across opphold. Example: with a start of 1000, a first opphold with two
                    // entries gets 1000 and 1001, and the next opphold starts at 1002.
                    helsepersonId = LeggTilOppholdHelsepersoner(outputTabell, helsepersonId, oppholdId, opphold.Helsepersoner);

                    // Advanced for every opphold, including those without Helseperson entries, so
                    // positional ids stay aligned with the list.
                    oppholdId++;
                }

                LagreTabell(outputTabell);
            }
            stopWatch.Stop();
            _logger.Info("Lagringstid for Opphold.Helseperson: " + stopWatch.Elapsed);
        }

        private DataTable LagOppholdHelsepersonTabell()
        {
            var tabell = new DataTable("Helseperson");
            var helsepersonIdKolonne = new DataColumn("Id") { DataType = typeof(long) };
            tabell.Columns.Add(helsepersonIdKolonne);
            var utførendeHelsepersonellKolonne = new DataColumn("UtførendeHelsepersonell") { DataType = typeof(int) };
            tabell.Columns.Add(utførendeHelsepersonellKolonne);
            var opphavEpisode_IdKolonne = new DataColumn("OpphavEpisode_Id") { DataType = typeof(long), AllowDBNull = true };
            tabell.Columns.Add(opphavEpisode_IdKolonne);
            var oppholdIdKolonne = new DataColumn("Opphold_Id") { DataType = typeof(long) };
            tabell.Columns.Add(oppholdIdKolonne);

            return tabell;
        }

        private long LeggTilOppholdHelsepersoner(DataTable tabell, long id, long oppholdId, IEnumerable<Helseperson> helsepersoner)
        {
            // A null collection adds no rows and returns the id unchanged, so the caller's counter
            // is not advanced.
            if (helsepersoner == null)
            {
                return id;
            }

            foreach (Helseperson helseperson in helsepersoner)
            {
                DataRow rad = tabell.NewRow();

                rad["Id"] = id++;
                rad["Opphold_Id"] = oppholdId;
                rad["UtførendeHelsepersonell"] = helseperson.UtførendeHelsepersonell;
                // Stores only the Id of the originating episode, or DBNull.Value when there is
                // none.
                rad["OpphavEpisode_Id"] = helseperson.OpphavEpisode != null ? (object)helseperson.OpphavEpisode.Id : System.DBNull.Value;

                tabell.Rows.Add(rad);
            }

            return id;
        }
    }
}

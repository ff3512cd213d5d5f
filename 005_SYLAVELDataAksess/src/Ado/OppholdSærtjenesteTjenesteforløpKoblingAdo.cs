/*
 * Writes OppholdSærtjenesteTjenesteforløpKobling objects as rows of a table of the same name.
 * Lagre indexes all koblinger by the id of their Tjenesteforløp, then walks the given
 * Tjenesteforløp in order. For each one, LeggTilOppholdSærtjenesteTjenesteforløpKobling appends
 * one row per matching kobling, and the filled table is then passed to the inherited LagreTabell.
 * No primary key is generated here: each row carries the Tjenesteforløp id, optional Opphold and
 * Særtjeneste ids, a Rangeringsverdi and optional rule fields.
 */
using SYLAVEL.Modell;
using System.Data;
using System.Diagnostics.CodeAnalysis;

namespace SYLAVEL.DataAksess.Ado
{
    [ExcludeFromCodeCoverage]
    internal class OppholdSærtjenesteTjenesteforløpKoblingAdo : AdoBase
    {
        private readonly Logg.ISylavelLogger _logger;

        public OppholdSærtjenesteTjenesteforløpKoblingAdo(Logg.ISylavelLogger logger)
        {
            _logger = logger;
        }

        internal void Lagre(IList<OppholdSærtjenesteTjenesteforløpKobling> oppholdSærtjenesteTjenesteforløpKoblinger,
            IList<Tjenesteforløp> tjenesteforløpListe)
        {
            var stopWatch = System.Diagnostics.Stopwatch.StartNew();

            _logger.Info($"Lagrer tabell {nameof(OppholdSærtjenesteTjenesteforløpKobling)}");
            using (var oppholdSærtjenesteTjenesteforløpKoblingTabell = LagOppholdSærtjenesteTjenesteforløpKoblingTabell())
            {
                // ToLookup needs every kobling to have a non-null Tjenesteforløp, since the key
                // selector dereferences it. Unlike a dictionary, the lookup yields an empty
                // sequence for an unknown key, so a Tjenesteforløp without koblinger simply adds
                // no rows.
                var oppholdKoblingerLookup = oppholdSærtjenesteTjenesteforløpKoblinger.ToLookup(c => c.Tjenesteforløp.Id);
                // Only koblinger whose Tjenesteforløp appears in tjenesteforløpListe are written,
                // in list order. A Tjenesteforløp listed twice has its koblinger written twice.
                foreach (var tjenesteforløp in tjenesteforløpListe)
                {
                    var koblinger = oppholdKoblingerLookup[tjenesteforløp.Id].ToList();
                    LeggTilOppholdSærtjenesteTjenesteforløpKobling(oppholdSærtjenesteTjenesteforløpKoblingTabell, tjenesteforløp.Id, koblinger);
                }

                LagreTabell(oppholdSærtjenesteTjenesteforløpKoblingTabell);
            }

            stopWatch.Stop();
            _logger.Info($"Lagringstid for {nameof(OppholdSærtjenesteTjenesteforløpKobling)}: {stopWatch.Elapsed}");
        }

        private DataTable LagOppholdSærtjenesteTjenesteforløpKoblingTabell()
        {
            var oppholdSærtjenesteTjenesteforløpKoblingTabell = new DataTable("OppholdSærtjenesteTjenesteforløpKobling");
            // Særtjeneste_Id and Opphold_Id both accept DBNull. This matches the null-conditional
            // reads in LeggTilOppholdSærtjenesteTjenesteforløpKobling, where a missing Opphold or
            // Særtjeneste is stored as DBNull.
            var særtjenesteIdKolonne = new DataColumn("Særtjeneste_Id") { DataType = Type.GetType("System.Int64"), AllowDBNull = true };
            oppholdSærtjenesteTjenesteforløpKoblingTabell.Columns.Add(særtjenesteIdKolonne);

            var oppholdIdKolonne = new DataColumn("Opphold_Id") { DataType = Type.GetType("System.Int64"), AllowDBNull = true };
            oppholdSærtjenesteTjenesteforløpKoblingTabell.Columns.Add(oppholdIdKolonne);

            var tjenesteforløpIdKolonne = new DataColumn("Tjenesteforløp_Id") { DataType = Type.GetType("System.Int64") };
            oppholdSærtjenesteTjenesteforløpKoblingTabell.Columns.Add(tjenesteforløpIdKolonne);

            // Rangeringsverdi is the only column in this table that explicitly rejects DBNull.
            var rangeringsverdiKolonne = new DataColumn("Rangeringsverdi") { DataType = Type.GetType("System.Int32"), AllowDBNull = false };
            oppholdSærtjenesteTjenesteforløpKoblingTabell.Columns.Add(rangeringsverdiKolonne);

            var regeltypeKolonne = new DataColumn("Regeltype") { DataType = Type.GetType("System.String"), AllowDBNull = true };
            oppholdSærtjenesteTjenesteforløpKoblingTabell.Columns.Add(regeltypeKolonne);

            var regelnummerKolonne = new DataColumn("Regelnummer") { DataType = Type.GetType("System.Int64"), AllowDBNull = true };
            oppholdSærtjenesteTjenesteforløpKoblingTabell.Columns.Add(regelnummerKolonne);

            return oppholdSærtjenesteTjenesteforløpKoblingTabell;
        }

        private static void LeggTilOppholdSærtjenesteTjenesteforløpKobling(DataTable oppholdSærtjenesteTjenesteforløpKoblingTabell, long tjenesteforløpId, IEnumerable<OppholdSærtjenesteTjenesteforløpKobling> oppholdSærtjenesteTjenesteforløpKoblinger)
        {
            foreach (var oppholdSærtjenesteTjenesteforløpKobling in oppholdSærtjenesteTjenesteforløpKoblinger)
            {
                var dataRad = oppholdSærtjenesteTjenesteforløpKoblingTabell.NewRow();
                // The long? cast lets ?? fall back to DBNull.Value when Opphold is null. The
                // (object) cast gives both sides a common type so the assignment compiles.
                dataRad["Opphold_Id"] = (long?)oppholdSærtjenesteTjenesteforløpKobling.Opphold?.Id ?? (object)DBNull.Value;
                dataRad["Særtjeneste_Id"] = (long?)oppholdSærtjenesteTjenesteforløpKobling.Særtjeneste?.Id ?? (object)DBNull.Value;
                // The id comes from the caller's loop variable, which equals the lookup key the
                // kobling was grouped under.
                dataRad["Tjenesteforløp_Id"] = tjenesteforløpId;
                dataRad["Rangeringsverdi"] = oppholdSærtjenesteTjenesteforløpKobling.Rangeringsverdi;
                dataRad["Regeltype"] = oppholdSærtjenesteTjenesteforløpKobling.Regeltype;
                dataRad["Regelnummer"] = oppholdSærtjenesteTjenesteforløpKobling.Regelnummer;
                oppholdSærtjenesteTjenesteforløpKoblingTabell.Rows.Add(dataRad);
            }
        }
    }
}

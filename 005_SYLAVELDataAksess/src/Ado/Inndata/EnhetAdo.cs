/*
 * Numbers a list of Enhet objects, writes them as rows of an in-memory Enhet table, then passes
 * the table to the inherited LagreTabell and logs the elapsed time. Lagre gives each unit a new Id
 * before its row is built, so the row and the object carry the same number. Episode_Id comes from
 * the unit's Episode. OffisiellAvdelingskode is the only value the code explicitly turns into a
 * database null when missing.
 */
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using SYLAVEL.Logg;
using SYLAVEL.Model;

namespace SYLAVEL.DataAksess.Ado.Inndata
{
    [ExcludeFromCodeCoverage(Justification = "Testes med integrasjonstester")]
    internal class EnhetAdo : AdoBase
    {
        private readonly ILogger _logger;

        internal EnhetAdo(ILogger logger)
        {
            _logger = logger;
        }

        internal void Lagre(List<Enhet> enhetsliste)
        {
            var stoppUr = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell enhet");
            {
                using var rapporteringsenhetTabell = LagEnhetTabell();
                // Ids restart at 1 on every call and are written back onto the Enhet objects,
                // overwriting any earlier Id. For three units they become 1, 2 and 3, and code
                // that reads enhet.Id afterwards sees these numbers.
                long enhetId = 0;
                foreach (var enhet in enhetsliste)
                {
                    enhet.Id = ++enhetId;
                    LeggTilEnhet(rapporteringsenhetTabell, enhet);
                }
                LagreTabell(rapporteringsenhetTabell);
            }
            stoppUr.Stop();
            _logger.Info($"Lagringstid for Rapporteringsenhet: {stoppUr.Elapsed}");
        }

        /// <summary>
        /// The column names and types set the shape of the table handed to LagreTabell. Id and Type
        /// are the columns with AllowDBNull set to false.
        /// </summary>
        private DataTable LagEnhetTabell()
        {
            var tabell = new DataTable("Enhet");

            var idKolonne = new DataColumn("Id")
            {
                DataType = Type.GetType("System.Int64"),
                AllowDBNull = false
            };
            tabell.Columns.Add(idKolonne);

            var typeKolonne = new DataColumn("Type")
            {
                DataType = Type.GetType("System.Int32"),
                AllowDBNull = false
            };
            tabell.Columns.Add(typeKolonne);

            var offisiellAvdelingskodeKolonne = new DataColumn("OffisiellAvdelingskode")
            {
                DataType = Type.GetType("System.String")
            };
            tabell.Columns.Add(offisiellAvdelingskodeKolonne);

            var isfRefusjonKolonne = new DataColumn("ISFRefusjon")
            {
                DataType = Type.GetType("System.Int32")
            };
            tabell.Columns.Add(isfRefusjonKolonne);

            var rapporteringsperiodeKolonne = new DataColumn("Episode_Id")
            {
                DataType = Type.GetType("System.Int64")
            };
            tabell.Columns.Add(rapporteringsperiodeKolonne);

            return tabell;
        }

        private void LeggTilEnhet(DataTable tabell, Enhet enhet)
        {
            if (enhet == null) return;

            var kolonne = tabell.NewRow();

            kolonne["Id"] = enhet.Id;
            kolonne["Type"] = enhet.Type;
            kolonne["OffisiellAvdelingskode"] = enhet.OffisiellAvdelingskode ?? (object)DBNull.Value;
            kolonne["ISFRefusjon"] = enhet.ISFRefusjon;
            // Episode must be set on every unit, since its Id is read without a null check.
            kolonne["Episode_Id"] = enhet.Episode.Id;
            tabell.Rows.Add(kolonne);
        }

    }
}

/*
 * Writes one Parametere object as a single row of the Parametere table. Lagre builds a DataTable
 * with one column per setting, fills one row with Id 1, and passes it to the base class bulk
 * insert. The elapsed time is logged. Unlike the list savers, there is no Aggregate loop, because
 * exactly one row is produced per call.
 */
using System;
using System.Data;
using System.Diagnostics;
using SYLAVEL.Logg;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Ado
{
    /// <summary>
    /// Summary description for ParametereAdo.
    /// </summary>
    internal class ParametereAdo : AdoBase
    {
        private readonly ILogger _logger;

        internal ParametereAdo(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Lagrer alle data til databasen.
        /// </summary>
        internal void Lagre(Parametere parametere)
        {
            var sw = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell Parametere");

            // The table always holds a single row, so its Id is 1 on every call.
            long parametereId = 1;
            using (DataTable parametereTabell = LagParametereTabell())
            {
                // Only one row is added, so the next Id that LeggTilParametere returns plays no
                // part in the save.
                LeggTilParametere(parametereTabell, parametereId, parametere);

                // LagreTabell opens its own connection, writes the row under KeepIdentity and then
                // clears the table.
                LagreTabell(parametereTabell);
            }
            sw.Stop();
            _logger.Info("Lagringstid for Parametere: " + sw.Elapsed);
        }

        #region Lag DataTable
        private DataTable LagParametereTabell()
        {
            // The column names must match the database table, because LagreTabell maps each one to
            // a destination column of the same name.
            var parametere = new DataTable("Parametere");
            var idColumn = new DataColumn("Id") { DataType = Type.GetType("System.Int64") };
            parametere.Columns.Add(idColumn);

            var regelsettDatoColumn = new DataColumn("RegelsettDato") { DataType = Type.GetType("System.DateTime") };
            parametere.Columns.Add(regelsettDatoColumn);

            // The column is named TidsgrenseForEpisoderITimer to match the model property and
            // destination column; the local variable name has no effect on the mapping.
            var tidsgrenseForEpisoderIKlokketimerColumn = new DataColumn("TidsgrenseForEpisoderITimer") { DataType = Type.GetType("System.Int32") };
            parametere.Columns.Add(tidsgrenseForEpisoderIKlokketimerColumn);

            var organisatoriskNivåColumn = new DataColumn("OrganisatoriskNivå") { DataType = Type.GetType("System.String") };
            parametere.Columns.Add(organisatoriskNivåColumn);

            var drgKomponentProduktversjonColumn = new DataColumn("DRGKomponentProduktversjon") { DataType = Type.GetType("System.String") };
            parametere.Columns.Add(drgKomponentProduktversjonColumn);

            var trimpunktGrenseColumn = new DataColumn("TrimpunktGrense") { DataType = Type.GetType("System.Int32") };
            parametere.Columns.Add(trimpunktGrenseColumn);

            var døgnskilleterskelMinimumColumn = new DataColumn("DøgnskilleTerskelMinimum") {DataType = Type.GetType("System.Int32")};
            parametere.Columns.Add(døgnskilleterskelMinimumColumn);

            var døgnskilleterskelMaksimumColumn = new DataColumn("DøgnskilleTerskelMaksimum") { DataType = Type.GetType("System.Int32") };
            parametere.Columns.Add(døgnskilleterskelMaksimumColumn);

            var poengPerDøgnskilleColumn = new DataColumn("PoengPerDøgnskille") { DataType = Type.GetType("System.Decimal") };
            parametere.Columns.Add(poengPerDøgnskilleColumn);

            var kjørejobbsekvensColumn = new DataColumn("Kjørejobbsekvens") { DataType = Type.GetType("System.String") };
            parametere.Columns.Add(kjørejobbsekvensColumn);

            // The two ISF dates are stored as given; this code does not compare them.
            var gyldigPeriodeForISFFraDatoColumn = new DataColumn("GyldigPeriodeForISFFraDato") { DataType = Type.GetType("System.DateTime") };
            parametere.Columns.Add(gyldigPeriodeForISFFraDatoColumn);

            var gyldigPeriodeForISFTilDatoColumn = new DataColumn("GyldigPeriodeForISFTilDato") { DataType = Type.GetType("System.DateTime") };
            parametere.Columns.Add(gyldigPeriodeForISFTilDatoColumn);

            var inndatatypeColumn = new DataColumn("Inndatatype") { DataType = Type.GetType("System.String") };
            parametere.Columns.Add(inndatatypeColumn);

            var lagreDRGGrupperingStrengColumn = new DataColumn("LagreDRGGrupperingStreng") { DataType = Type.GetType("System.Boolean") };
            parametere.Columns.Add(lagreDRGGrupperingStrengColumn);

            var oppholdsgrupperingMedUtvalgteProsedyrerColumn = new DataColumn("OppholdsgrupperingMedUtvalgteProsedyrer") { DataType = Type.GetType("System.Boolean") };
            parametere.Columns.Add(oppholdsgrupperingMedUtvalgteProsedyrerColumn);

            var rituellOmskjæring_PoengfradragColumn = new DataColumn("RituellOmskjæring_Poengfradrag") { DataType = Type.GetType("System.Decimal") };
            parametere.Columns.Add(rituellOmskjæring_PoengfradragColumn);

            var definisjonsdataForSTGColumn = new DataColumn("DefinisjonsdataForSTG") { DataType = Type.GetType("System.String") };
            parametere.Columns.Add(definisjonsdataForSTGColumn);

            var definisjonsdataForDRGColumn = new DataColumn("DefinisjonsdataForDRG") { DataType = Type.GetType("System.String") };
            parametere.Columns.Add(definisjonsdataForDRGColumn);

            var særskiltAmbulantKonsultasjon_PoengtilleggColumn = new DataColumn("SærskiltAmbulantKonsultasjon_Poengtillegg") { DataType = Type.GetType("System.Decimal") };
            parametere.Columns.Add(særskiltAmbulantKonsultasjon_PoengtilleggColumn);

            return parametere;
        }

        /// <summary>
        /// Copies each setting into the column of the same name. Value-type settings such as the
        /// threshold integers and point decimals are copied directly.
        /// </summary>
        private long LeggTilParametere(DataTable tabell, long parametereId, Parametere parametere)
        {
            var row = tabell.NewRow();
            // parametereId++ writes the passed Id, which is 1 from Lagre, and keeps 2 as the
            // return value.
            row["Id"] = parametereId++;
            row["RegelsettDato"] = parametere.RegelsettDato;
            row["TidsgrenseForEpisoderITimer"] = parametere.TidsgrenseForEpisoderITimer;
            // Only OrganisatoriskNivå and DRGKomponentProduktversjon are trimmed before storing.
            // Trim on a null string throws, so both must be set before Lagre is called.
            row["OrganisatoriskNivå"] = parametere.OrganisatoriskNivå.Trim();
            row["DRGKomponentProduktversjon"] = parametere.DRGKomponentProduktversjon.Trim();
            row["TrimpunktGrense"] = parametere.TrimpunktGrense;
            row["DøgnskilleTerskelMinimum"] = parametere.DøgnskilleTerskelMinimum;
            row["DøgnskilleTerskelMaksimum"] = parametere.DøgnskilleTerskelMaksimum;
            row["PoengPerDøgnskille"] = parametere.PoengPerDøgnskille;
            // The remaining strings, such as Kjørejobbsekvens and Inndatatype, are stored without
            // trimming.
            row["Kjørejobbsekvens"] = parametere.Kjørejobbsekvens;
            row["GyldigPeriodeForISFFraDato"] = parametere.GyldigPeriodeForISFFraDato;
            row["GyldigPeriodeForISFTilDato"] = parametere.GyldigPeriodeForISFTilDato;
            row["Inndatatype"] = parametere.Inndatatype;
            row["LagreDRGGrupperingStreng"] = parametere.LagreDRGGrupperingStreng;
            row["OppholdsgrupperingMedUtvalgteProsedyrer"] = parametere.OppholdsgrupperingMedUtvalgteProsedyrer;
            row["RituellOmskjæring_Poengfradrag"] = parametere.RituellOmskjæring_Poengfradrag;
            row["DefinisjonsdataForSTG"] = parametere.DefinisjonsdataForSTG;
            row["DefinisjonsdataForDRG"] = parametere.DefinisjonsdataForDRG;
            row["SærskiltAmbulantKonsultasjon_Poengtillegg"] = parametere.SærskiltAmbulantKonsultasjon_Poengtillegg;
            tabell.Rows.Add(row);

            return parametereId;
        }
        #endregion
    }
}

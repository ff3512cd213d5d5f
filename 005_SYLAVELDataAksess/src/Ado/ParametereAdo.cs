/*
 * Saves the single run-parameter record as one row of a DataTable named Parametere and passes it
 * to the inherited LagreTabell. Lagre starts an id counter at 1 and builds the column set in
 * LagParametereTabell. LeggTilParametere then copies each Parametere property into the column of
 * the same name and advances the counter through ref. Nullable properties checked with HasValue
 * are written as DBNull when empty, and the two text fields OrganisatoriskNivå and
 * DRGKomponentProduktversjon are trimmed before storing. The whole save is timed and logged.
 */
using System.Data;
using SYLAVEL.Logg;
using SYLAVEL.Modell.Konfigurasjon;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace SYLAVEL.DataAksess.Ado
{
    [ExcludeFromCodeCoverage(Justification = "Inneholder logikk som må kjøre mot databasen for å kunne testes")]
    internal class ParametereAdo : AdoBase
    {
        private readonly ISylavelLogger _logger;

        /// <summary>
        /// Type.GetType resolves these names to typeof(DateTime) and typeof(string); the constants
        /// keep the repeated DateTime and string column definitions consistent.
        /// </summary>
        private const string DateTimeTypeName = "System.DateTime";
        private const string StringTypeName = "System.String";

        internal ParametereAdo(ISylavelLogger logger) => _logger = logger;

        internal void Lagre(Parametere parametere)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell Parametere");
            // Only one row is ever added, and it takes the counter's starting value, so the saved
            // record always has Id 1.
            long id = 1;

            using (DataTable tabell = LagParametereTabell())
            {
                LeggTilParametere(tabell, ref id, parametere);
                LagreTabell(tabell);
            }

            stopwatch.Stop();
            _logger.Info("Lagringstid for Parametere: " + stopwatch.Elapsed.ToString());
        }

        /// <summary>
        /// Each column name here must match a key assigned in LeggTilParametere, since assigning to
        /// a name missing from the table throws. No column sets AllowDBNull, so all keep the
        /// default of accepting DBNull, which the nullable fields written later depend on. A value
        /// that cannot be converted to its column's type throws when assigned.
        /// </summary>
        private static DataTable LagParametereTabell()
        {
            var tabell = new DataTable("Parametere");

            var idKolonne = new DataColumn("Id") { DataType = Type.GetType("System.Int64") };
            tabell.Columns.Add(idKolonne);

            var regelsettDato = new DataColumn("RegelsettDato") { DataType = Type.GetType(DateTimeTypeName) };
            tabell.Columns.Add(regelsettDato);

            var tidsgrenseForEpisoderITimer = new DataColumn("TidsgrenseForEpisoderITimer");
            tidsgrenseForEpisoderITimer.DataType = Type.GetType("System.Int32");
            tabell.Columns.Add(tidsgrenseForEpisoderITimer);

            var organisatoriskNivå = new DataColumn("OrganisatoriskNivå") { DataType = Type.GetType(StringTypeName) };
            tabell.Columns.Add(organisatoriskNivå);

            var dRGKomponentProduktversjon = new DataColumn("DRGKomponentProduktversjon") { DataType = Type.GetType(StringTypeName) };
            tabell.Columns.Add(dRGKomponentProduktversjon);

            var trimpunktGrense = new DataColumn("TrimpunktGrense");
            trimpunktGrense.DataType = Type.GetType("System.Int32");
            tabell.Columns.Add(trimpunktGrense);

            var døgnskilleTerskelMinimum = new DataColumn("DøgnskilleTerskelMinimum");
            døgnskilleTerskelMinimum.DataType = Type.GetType("System.Int32");
            tabell.Columns.Add(døgnskilleTerskelMinimum);

            var døgnskilleTerskelMaksimum = new DataColumn("DøgnskilleTerskelMaksimum");
            døgnskilleTerskelMaksimum.DataType = Type.GetType("System.Int32");
            tabell.Columns.Add(døgnskilleTerskelMaksimum);

            var poengPerDøgnskille = new DataColumn("PoengPerDøgnskille");
            poengPerDøgnskille.DataType = Type.GetType("System.Decimal");
            tabell.Columns.Add(poengPerDøgnskille);

            var kjørejobbsekvens = new DataColumn("Kjørejobbsekvens");
            kjørejobbsekvens.DataType = Type.GetType("System.String");
            tabell.Columns.Add(kjørejobbsekvens);

            var gyldigPeriodeForISFFraDato = new DataColumn("GyldigPeriodeForISFFraDato") { DataType = Type.GetType(DateTimeTypeName) };
            tabell.Columns.Add(gyldigPeriodeForISFFraDato);

            var gyldigPeriodeForISFTilDato = new DataColumn("GyldigPeriodeForISFTilDato") { DataType = Type.GetType(DateTimeTypeName) };
            tabell.Columns.Add(gyldigPeriodeForISFTilDato);

            var inndatatype = new DataColumn("Inndatatype");
            inndatatype.DataType = Type.GetType("System.String");
            tabell.Columns.Add(inndatatype);

            var lagreDRGGrupperingStreng = new DataColumn("LagreDRGGrupperingStreng");
            lagreDRGGrupperingStreng.DataType = Type.GetType("System.Boolean");
            tabell.Columns.Add(lagreDRGGrupperingStreng);

            var oppholdsgrupperingMedUtvalgteProsedyrer = new DataColumn("OppholdsgrupperingMedUtvalgteProsedyrer");
            oppholdsgrupperingMedUtvalgteProsedyrer.DataType = Type.GetType("System.Boolean");
            tabell.Columns.Add(oppholdsgrupperingMedUtvalgteProsedyrer);

            var rituellOmskjæring_Poengfradrag = new DataColumn("RituellOmskjæring_Poengfradrag");
            rituellOmskjæring_Poengfradrag.DataType = Type.GetType("System.Decimal");
            tabell.Columns.Add(rituellOmskjæring_Poengfradrag);

            // DefinisjonsdataForSTG
            var definisjonsdataForSTG = new DataColumn("DefinisjonsdataForSTG");
            definisjonsdataForSTG.DataType = Type.GetType(StringTypeName);
            tabell.Columns.Add(definisjonsdataForSTG);

            // DefinisjonsdataForDRG
            var definisjonsdataForDRG = new DataColumn("DefinisjonsdataForDRG");
            definisjonsdataForDRG.DataType = Type.GetType(StringTypeName);
            tabell.Columns.Add(definisjonsdataForDRG);

            var særskiltAmbulantKonsultasjon_Poengtillegg = new DataColumn("SærskiltAmbulantKonsultasjon_Poengtillegg");
            særskiltAmbulantKonsultasjon_Poengtillegg.DataType = Type.GetType("System.Decimal");
            tabell.Columns.Add(særskiltAmbulantKonsultasjon_Poengtillegg);

            var tverrfagligeHelsetilbud_Poengtillegg = new DataColumn("TverrfagligeHelsetilbud_Poengtillegg");
            tverrfagligeHelsetilbud_Poengtillegg.DataType = Type.GetType("System.Decimal");
            tabell.Columns.Add(tverrfagligeHelsetilbud_Poengtillegg);

            var palliativBehandling_Poengtillegg = new DataColumn("PalliativBehandling_Poengtillegg");
            palliativBehandling_Poengtillegg.DataType = Type.GetType("System.Decimal");
            tabell.Columns.Add(palliativBehandling_Poengtillegg);

            // DefinisjonsdataForTFG
            var definisjonsdataForTFG = new DataColumn("DefinisjonsdataForTFG");
            definisjonsdataForTFG.DataType = Type.GetType(StringTypeName);
            tabell.Columns.Add(definisjonsdataForTFG);

            // EOCDefinisjonsdataForTjenesteforløp
            var eOCDefinisjonsdataForTjenesteforløp = new DataColumn("EOCDefinisjonsdataForTjenesteforløp");
            eOCDefinisjonsdataForTjenesteforløp.DataType = Type.GetType(StringTypeName);
            tabell.Columns.Add(eOCDefinisjonsdataForTjenesteforløp);

            var særskiltAmbulantKonsultasjon_PoengtilleggPHVTSB = new DataColumn("SærskiltAmbulantKonsultasjon_PoengtilleggPHVTSB");
            særskiltAmbulantKonsultasjon_PoengtilleggPHVTSB.DataType = Type.GetType("System.Decimal");
            tabell.Columns.Add(særskiltAmbulantKonsultasjon_PoengtilleggPHVTSB);

            // Felter lagt til i regelsett 12.0.
            var egenandel_Poengtillegg = new DataColumn("Egenandel_Poengtillegg");
            egenandel_Poengtillegg.DataType = Type.GetType("System.Decimal");
            tabell.Columns.Add(egenandel_Poengtillegg);

            var innsettUtDatoTid = new DataColumn("InnsettUtDatoTid");
            innsettUtDatoTid.DataType = Type.GetType("System.Boolean");
            tabell.Columns.Add(innsettUtDatoTid);

            var nyUtDatoTid = new DataColumn("NyUtDatoTid");
            nyUtDatoTid.DataType = Type.GetType(DateTimeTypeName);
            tabell.Columns.Add(nyUtDatoTid);

            var nyInnDatoTid = new DataColumn("NyInnDatoTid");
            nyInnDatoTid.DataType = Type.GetType(DateTimeTypeName);
            tabell.Columns.Add(nyInnDatoTid);

            return tabell;
        }

        /// <summary>
        /// The ref parameter makes the caller's counter advance by one per call. The post-increment
        /// stores the current value, so with parametereId at 1 the row gets Id 1 and the caller's
        /// variable becomes 2.
        /// </summary>
        private static void LeggTilParametere(DataTable tabell, ref long parametereId, Parametere parametere)
        {
            var rad = tabell.NewRow();
            rad["Id"] = parametereId++;
            rad["RegelsettDato"] = parametere.RegelsettDato;
            rad["TidsgrenseForEpisoderITimer"] = parametere.TidsgrenseForEpisoderITimer;
            // Trim removes surrounding whitespace, so "  abc  " is stored as "abc". Trim on a null
            // string throws, so both text fields must be set before saving.
            rad["OrganisatoriskNivå"] = parametere.OrganisatoriskNivå.Trim();
            rad["DRGKomponentProduktversjon"] = parametere.DRGKomponentProduktversjon.Trim();
            rad["TrimpunktGrense"] = parametere.TrimpunktGrense;
            rad["DøgnskilleTerskelMinimum"] = parametere.DøgnskilleTerskelMinimum;
            rad["DøgnskilleTerskelMaksimum"] = parametere.DøgnskilleTerskelMaksimum;
            rad["PoengPerDøgnskille"] = parametere.PoengPerDøgnskille;
            rad["Kjørejobbsekvens"] = parametere.Kjørejobbsekvens;
            rad["GyldigPeriodeForISFFraDato"] = parametere.GyldigPeriodeForISFFraDato;
            rad["GyldigPeriodeForISFTilDato"] = parametere.GyldigPeriodeForISFTilDato;
            rad["Inndatatype"] = parametere.Inndatatype;
            rad["LagreDRGGrupperingStreng"] = parametere.LagreDRGGrupperingStreng;
            rad["OppholdsgrupperingMedUtvalgteProsedyrer"] = parametere.OppholdsgrupperingMedUtvalgteProsedyrer;
            rad["RituellOmskjæring_Poengfradrag"] = parametere.RituellOmskjæring_Poengfradrag;

            // DefinisjonsdataForSTG
            rad["DefinisjonsdataForSTG"] = parametere.DefinisjonsdataForSTG;

            // DefinisjonsdataForDRG
            rad["DefinisjonsdataForDRG"] = parametere.DefinisjonsdataForDRG;

            rad["SærskiltAmbulantKonsultasjon_Poengtillegg"] = parametere.SærskiltAmbulantKonsultasjon_Poengtillegg;
            // An empty nullable becomes DBNull, otherwise the boxed value is stored. The cast to
            // object gives both branches of the conditional a common type.
            rad["TverrfagligeHelsetilbud_Poengtillegg"] = parametere.TverrfagligeHelsetilbud_Poengtillegg.HasValue ? (object)parametere.TverrfagligeHelsetilbud_Poengtillegg : DBNull.Value;
            rad["PalliativBehandling_Poengtillegg"] = parametere.PalliativBehandling_Poengtillegg;

            // DefinisjonsdataForTFG
            rad["DefinisjonsdataForTFG"] = parametere.DefinisjonsdataForTFG;

            // EOCDefinisjonsdataForTjenesteforløp
            rad["EOCDefinisjonsdataForTjenesteforløp"] = parametere.EOCDefinisjonsdataForTjenesteforløp;

            rad["SærskiltAmbulantKonsultasjon_PoengtilleggPHVTSB"] = parametere.SærskiltAmbulantKonsultasjon_PoengtilleggPHVTSB.HasValue ? (object)parametere.SærskiltAmbulantKonsultasjon_PoengtilleggPHVTSB : DBNull.Value;

            // Felter lagt til i regelsett 12.0.
            rad["Egenandel_Poengtillegg"] = parametere.Egenandel_Poengtillegg.HasValue ? (object)parametere.Egenandel_Poengtillegg : DBNull.Value;
            // Same pattern for the nullable bool and the two nullable date-time fields. For
            // example, NyUtDatoTid with no value stores DBNull in its DateTime column.
            rad["InnsettUtDatoTid"] = parametere.InnsettUtDatoTid.HasValue ? (object)parametere.InnsettUtDatoTid : DBNull.Value;
            rad["NyUtDatoTid"] = parametere.NyUtDatoTid.HasValue ? (object)parametere.NyUtDatoTid : DBNull.Value;
            rad["NyInnDatoTid"] = parametere.NyInnDatoTid.HasValue ? (object)parametere.NyInnDatoTid : DBNull.Value;

            // Rows.Add attaches the single row to the table; without it the table passed to
            // LagreTabell would be empty.
            tabell.Rows.Add(rad);
        }
    }
}

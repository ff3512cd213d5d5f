/*
 * Stores a single Parametere object as one row in the Parametere table. Lagre builds a DataTable
 * whose columns match the destination and fills exactly one row with LeggTilParametere. It then
 * writes the row with the inherited LagreTabell, which keeps the given Id, and logs the elapsed
 * time. Nullable decimal settings become DBNull when they have no value, and two string settings
 * are trimmed first.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model.Konfigurasjon;
using System.Data;
using System.Diagnostics;

namespace SYLAVEL.Støtteklient.Ado
{
    internal class ParametereAdo : AdoBase
    {
        private readonly ILogger _logger;

        internal ParametereAdo(ILogger logger)
        {
            _logger = logger;
        }

        internal void Lagre(Parametere parametere)
        {
            var stopWatch = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell Parametere");
            
            // With a single object there is no Aggregate, so the row always gets Id 1 and the
            // returned next id is ignored.
            long primærnøkkelNr = 1;
            // The using disposes the DataTable once LagreTabell has written and cleared its one
            // row.
            using (var episodeseleksjonsTabell = LagParametereTabell())
            {
                LeggTilParametere(episodeseleksjonsTabell, primærnøkkelNr, parametere);
                LagreTabell(episodeseleksjonsTabell);
            }
            
            stopWatch.Stop();
            _logger.Info("Lagringstid for Parametere: " + stopWatch.Elapsed);
        }


        /// <summary>
        /// Every column name must match a column in the Parametere table, since LagreTabell maps
        /// columns by name. Most point and fee settings use Decimal columns, the time limits and
        /// thresholds use Int32, and the dates use DateTime.
        /// </summary>
        private DataTable LagParametereTabell()
        {
            var parametereTabell = new DataTable("Parametere");

            var id = new DataColumn("Id") { DataType = System.Type.GetType("System.Int64") };
            parametereTabell.Columns.Add(id);

            var regelsettDato = new DataColumn("RegelsettDato") { DataType = System.Type.GetType("System.DateTime") };
            parametereTabell.Columns.Add(regelsettDato);

            var tidsgrenseForEpisoderITimer = new DataColumn("TidsgrenseForEpisoderITimer") { DataType = System.Type.GetType("System.Int32") };
            parametereTabell.Columns.Add(tidsgrenseForEpisoderITimer);

            var organisatoriskNivå = new DataColumn("OrganisatoriskNivå") { DataType = System.Type.GetType("System.String") };
            parametereTabell.Columns.Add(organisatoriskNivå);

            var drgKomponentProduktversjon = new DataColumn("DRGKomponentProduktversjon") { DataType = System.Type.GetType("System.String") };
            parametereTabell.Columns.Add(drgKomponentProduktversjon);

            var trimpunktGrense = new DataColumn("TrimpunktGrense") { DataType = System.Type.GetType("System.Int32") };
            parametereTabell.Columns.Add(trimpunktGrense);

            var døgnskilleTerskelMinimum = new DataColumn("DøgnskilleTerskelMinimum") { DataType = System.Type.GetType("System.Int32") };
            parametereTabell.Columns.Add(døgnskilleTerskelMinimum);

            var døgnskilleTerskelMaksimum = new DataColumn("DøgnskilleTerskelMaksimum") { DataType = System.Type.GetType("System.Int32") };
            parametereTabell.Columns.Add(døgnskilleTerskelMaksimum);

            var poengPerDøgnskille = new DataColumn("PoengPerDøgnskille") { DataType = System.Type.GetType("System.Decimal") };
            parametereTabell.Columns.Add(poengPerDøgnskille);

            var kjørejobbsekvens = new DataColumn("Kjørejobbsekvens") { DataType = System.Type.GetType("System.String") };
            parametereTabell.Columns.Add(kjørejobbsekvens);

            var gyldigPeriodeForISFFraDato = new DataColumn("GyldigPeriodeForISFFraDato") { DataType = System.Type.GetType("System.DateTime") };
            parametereTabell.Columns.Add(gyldigPeriodeForISFFraDato);

            var gyldigPeriodeForISFTilDato = new DataColumn("GyldigPeriodeForISFTilDato") { DataType = System.Type.GetType("System.DateTime") };
            parametereTabell.Columns.Add(gyldigPeriodeForISFTilDato);

            var inndatatype = new DataColumn("Inndatatype") { DataType = System.Type.GetType("System.String") };
            parametereTabell.Columns.Add(inndatatype);

            var lagreDRGGrupperingStreng = new DataColumn("LagreDRGGrupperingStreng") { DataType = System.Type.GetType("System.Boolean") };
            parametereTabell.Columns.Add(lagreDRGGrupperingStreng);

            var oppholdsgrupperingMedUtvalgteProsedyrer = new DataColumn("OppholdsgrupperingMedUtvalgteProsedyrer") { DataType = System.Type.GetType("System.Boolean") };
            parametereTabell.Columns.Add(oppholdsgrupperingMedUtvalgteProsedyrer);

            var rituellOmskjæring_Poengfradrag = new DataColumn("RituellOmskjæring_Poengfradrag") { DataType = System.Type.GetType("System.Decimal") };
            parametereTabell.Columns.Add(rituellOmskjæring_Poengfradrag);

            var definisjonsdataForSTG = new DataColumn("DefinisjonsdataForSTG") { DataType = System.Type.GetType("System.String") };
            parametereTabell.Columns.Add(definisjonsdataForSTG);

            var definisjonsdataForDRG = new DataColumn("DefinisjonsdataForDRG") { DataType = System.Type.GetType("System.String") };
            parametereTabell.Columns.Add(definisjonsdataForDRG);

            var særskiltAmbulantKonsultasjon_Poengtillegg = new DataColumn("SærskiltAmbulantKonsultasjon_Poengtillegg") { DataType = System.Type.GetType("System.Decimal") };
            parametereTabell.Columns.Add(særskiltAmbulantKonsultasjon_Poengtillegg);

            var tverrfagligeHelsetilbud_Poengtillegg = new DataColumn("TverrfagligeHelsetilbud_Poengtillegg") { DataType = System.Type.GetType("System.Decimal") };
            parametereTabell.Columns.Add(tverrfagligeHelsetilbud_Poengtillegg);

            var palliativBehandling_Poengtillegg = new DataColumn("PalliativBehandling_Poengtillegg") { DataType = System.Type.GetType("System.Decimal") };
            parametereTabell.Columns.Add(palliativBehandling_Poengtillegg);

            var definisjonsdataForTFG = new DataColumn("DefinisjonsdataForTFG") { DataType = System.Type.GetType("System.String") };
            parametereTabell.Columns.Add(definisjonsdataForTFG);

            var eocDefinisjonsdataForTjenesteforløp = new DataColumn("EOCDefinisjonsdataForTjenesteforløp") { DataType = System.Type.GetType("System.String") };
            parametereTabell.Columns.Add(eocDefinisjonsdataForTjenesteforløp);

            // The local variable name differs from the column name; only the column name
            // "SærskiltAmbulantKonsultasjon_PoengtilleggPHVTSB" matters for the mapping and for
            // the row assignment below.
            var særskiltAmbulantePoengtilleggPHVTSB = new DataColumn("SærskiltAmbulantKonsultasjon_PoengtilleggPHVTSB") { DataType = System.Type.GetType("System.Decimal") };
            parametereTabell.Columns.Add(særskiltAmbulantePoengtilleggPHVTSB);

            var egenandel_Poengtillegg = new DataColumn("Egenandel_Poengtillegg") { DataType = System.Type.GetType("System.Decimal") };
            parametereTabell.Columns.Add(egenandel_Poengtillegg);

            return parametereTabell;
        }

        /// <summary>
        /// Fills one row from the Parametere object, returns parametereId + 1, and adds the row to
        /// the table.
        /// </summary>
        private long LeggTilParametere(DataTable tabell, long parametereId, Parametere parametere)
        {
            var row = tabell.NewRow();

            row["Id"] = parametereId++;
            row["RegelsettDato"] = parametere.RegelsettDato;
            row["TidsgrenseForEpisoderITimer"] = parametere.TidsgrenseForEpisoderITimer;
            // Trim removes surrounding whitespace before storing. If OrganisatoriskNivå or
            // DRGKomponentProduktversjon is null, Trim throws and nothing is saved.
            row["OrganisatoriskNivå"] = parametere.OrganisatoriskNivå.Trim();
            row["DRGKomponentProduktversjon"] = parametere.DRGKomponentProduktversjon.Trim();
            row["TrimpunktGrense"] = parametere.TrimpunktGrense;
            row["DøgnskilleTerskelMinimum"] = parametere.DøgnskilleTerskelMinimum;
            row["DøgnskilleTerskelMaksimum"] = parametere.DøgnskilleTerskelMaksimum;
            row["PoengPerDøgnskille"] = parametere.PoengPerDøgnskille;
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
            // For a nullable value, the != null test checks HasValue. When there is no value the
            // column gets DBNull; otherwise it gets the unwrapped decimal. The same pattern is
            // used for the PHVTSB and Egenandel columns below.
            row["TverrfagligeHelsetilbud_Poengtillegg"] = (parametere.TverrfagligeHelsetilbud_Poengtillegg != null) ? (object)parametere.TverrfagligeHelsetilbud_Poengtillegg.Value : System.DBNull.Value;
            // Assigned directly, without the HasValue check used for the neighbouring nullable
            // point additions.
            row["PalliativBehandling_Poengtillegg"] = parametere.PalliativBehandling_Poengtillegg;
            row["DefinisjonsdataForTFG"] = parametere.DefinisjonsdataForTFG;
            row["EOCDefinisjonsdataForTjenesteforløp"] = parametere.EOCDefinisjonsdataForTjenesteforløp;
            row["SærskiltAmbulantKonsultasjon_PoengtilleggPHVTSB"] = (parametere.SærskiltAmbulantKonsultasjon_PoengtilleggPHVTSB != null) ? (object)parametere.SærskiltAmbulantKonsultasjon_PoengtilleggPHVTSB.Value : System.DBNull.Value;
            // Like the two columns above, a missing Egenandel_Poengtillegg is written as DBNull
            // rather than as a number.
            row["Egenandel_Poengtillegg"] = (parametere.Egenandel_Poengtillegg != null) ? (object)parametere.Egenandel_Poengtillegg.Value : System.DBNull.Value;

            tabell.Rows.Add(row);

            // The returned value is 2 for the single row written here, and Lagre does not use it.
            return parametereId;
        }
    }
}

/*
 * Writes the Poeng part of each Opphold into an in-memory DataTable named OppholdPoeng and passes
 * it to LagreTabell from AdoBase. Lagre numbers the rows from a start key and adds one row per
 * Opphold through LeggTilOppholdPoeng, in list order, with no save in the middle of the loop. The
 * Id values follow the same sequence that OppholdAdo.Lagre writes into its Poeng_Id column. A
 * Poeng row is therefore tied to its Opphold row only when both methods are called with the same
 * list, order and start key. The column layout comes from LagOppholdPoengTabell.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;

namespace SYLAVEL.Ado
{
    internal class OppholdPoengAdo : AdoBase
    {
        private readonly ILogger _logger;

        public OppholdPoengAdo(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// This method takes no inndatatype: keys here always count up from
        /// førsteLedigePrimærnøkkelOppholdPoeng, even when OppholdAdo uses the objects' own Ids for
        /// its Opphold keys. Example: a start key of 500 and three Opphold give rows 500, 501 and
        /// 502, which match the Poeng_Id values OppholdAdo gives the same three objects.
        /// </summary>
        internal void Lagre(IEnumerable<Opphold> oppholdsListe, long førsteLedigePrimærnøkkelOppholdPoeng)
        {
            var stopwatch = Stopwatch.StartNew();

            _logger.Info("Lagrer tabell Opphold.Poeng");
            using (DataTable tabellTemp = LagOppholdPoengTabell())
            {
                var oppholdPoengNøkkel = førsteLedigePrimærnøkkelOppholdPoeng;

                // Every Opphold yields exactly one row, so the row count here equals the count of
                // Opphold rows. An empty list gives an empty table that is still passed to
                // LagreTabell.
                foreach (var opphold in oppholdsListe)
                {
                    // opphold.Poeng is dereferenced inside LeggTilOppholdPoeng without a check, so
                    // each Opphold needs a Poeng object, or that call throws.
                    LeggTilOppholdPoeng(tabellTemp, oppholdPoengNøkkel, opphold.Poeng);
                    oppholdPoengNøkkel++;
                }
                // Unlike OppholdAdo, the whole table is held in memory and saved in one call after
                // the loop.
                LagreTabell(tabellTemp);
            }
            stopwatch.Stop();
            _logger.Info("Lagringstid for Opphold.Poeng: " + stopwatch.Elapsed);
        }

        /// <summary>
        /// Builds the column set: an Id, Poengsum, DRGBasispoeng, the Poengtillegg and Poengfradrag
        /// columns, ISFPoeng, a group of Boolean ErGyldig...ForISF flags and ErTellendeISFOpphold.
        /// None of these columns sets AllowDBNull. Every column name must match a key written in
        /// LeggTilOppholdPoeng.
        /// </summary>
        private DataTable LagOppholdPoengTabell()
        {
            var tabell = new DataTable("OppholdPoeng");

            var id = new DataColumn("Id") { DataType = Type.GetType("System.Int64") };
            tabell.Columns.Add(id);

            var Poengsum = new DataColumn("Poengsum") { DataType = Type.GetType("System.Decimal") };
            tabell.Columns.Add(Poengsum);

            var DRGBasispoeng = new DataColumn("DRGBasispoeng") { DataType = Type.GetType("System.Decimal") };
            tabell.Columns.Add(DRGBasispoeng);

            var PoengtilleggRehabiliteringPrimærVanlig = new DataColumn("PoengtilleggRehabiliteringPrimærVanlig") { DataType = Type.GetType("System.Decimal") };
            tabell.Columns.Add(PoengtilleggRehabiliteringPrimærVanlig);

            var PoengtilleggRehabiliteringPrimærKompleks = new DataColumn("PoengtilleggRehabiliteringPrimærKompleks") { DataType = Type.GetType("System.Decimal") };
            tabell.Columns.Add(PoengtilleggRehabiliteringPrimærKompleks);

            var PoengtilleggRehabiliteringSekundær = new DataColumn("PoengtilleggRehabiliteringSekundær") { DataType = Type.GetType("System.Decimal") };
            tabell.Columns.Add(PoengtilleggRehabiliteringSekundær);

            var PoengtilleggLangLiggetid = new DataColumn("PoengtilleggLangLiggetid") { DataType = Type.GetType("System.Decimal") };
            tabell.Columns.Add(PoengtilleggLangLiggetid);

            var PoengtilleggOrgandonasjon = new DataColumn("PoengtilleggOrgandonasjon") { DataType = Type.GetType("System.Decimal") };
            tabell.Columns.Add(PoengtilleggOrgandonasjon);

            var PoengtilleggPalliativBehandling = new DataColumn("PoengtilleggPalliativBehandling") { DataType = Type.GetType("System.Decimal") };
            tabell.Columns.Add(PoengtilleggPalliativBehandling);

            var PoengtilleggGrupperettetPasientopplæring = new DataColumn("PoengtilleggGrupperettetPasientopplæring") { DataType = Type.GetType("System.Decimal") };
            tabell.Columns.Add(PoengtilleggGrupperettetPasientopplæring);

            var PoengtilleggMultipleLegekonsultasjoner = new DataColumn("PoengtilleggMultipleLegekonsultasjoner") { DataType = Type.GetType("System.Decimal") };
            tabell.Columns.Add(PoengtilleggMultipleLegekonsultasjoner);

            var PoengtilleggBrannskadebehandlingHaukeland = new DataColumn("PoengtilleggBrannskadebehandlingHaukeland") { DataType = Type.GetType("System.Decimal") };
            tabell.Columns.Add(PoengtilleggBrannskadebehandlingHaukeland);

            var PoengtilleggMedikamentellKreftbehandling = new DataColumn("PoengtilleggMedikamentellKreftbehandling") { DataType = Type.GetType("System.Decimal") };
            tabell.Columns.Add(PoengtilleggMedikamentellKreftbehandling);

            var PoengfradragRituellOmskjæring = new DataColumn("PoengfradragRituellOmskjæring") { DataType = Type.GetType("System.Decimal") };
            tabell.Columns.Add(PoengfradragRituellOmskjæring);

            var PoengfradragAssistertInseminasjon = new DataColumn("PoengfradragAssistertInseminasjon") { DataType = Type.GetType("System.Decimal") };
            tabell.Columns.Add(PoengfradragAssistertInseminasjon);

            var PoengfradragSteriliseringSomHovedtilstand = new DataColumn("PoengfradragSteriliseringSomHovedtilstand") { DataType = Type.GetType("System.Decimal") };
            tabell.Columns.Add(PoengfradragSteriliseringSomHovedtilstand);

            var ISFPoeng = new DataColumn("ISFPoeng") { DataType = Type.GetType("System.Decimal") };
            tabell.Columns.Add(ISFPoeng);

            var ErGyldigBostedForISF = new DataColumn("ErGyldigBostedForISF") { DataType = Type.GetType("System.Boolean") };
            tabell.Columns.Add(ErGyldigBostedForISF);

            var ErGyldigHelsepersonOgDRGForISF = new DataColumn("ErGyldigHelsepersonOgDRGForISF") { DataType = Type.GetType("System.Boolean") };
            tabell.Columns.Add(ErGyldigHelsepersonOgDRGForISF);

            var ErGyldigEnhetOgDRGForISF = new DataColumn("ErGyldigEnhetOgDRGForISF") { DataType = Type.GetType("System.Boolean") };
            tabell.Columns.Add(ErGyldigEnhetOgDRGForISF);

            var ErGyldigOppholdsavslutningForISF = new DataColumn("ErGyldigOppholdsavslutningForISF") { DataType = Type.GetType("System.Boolean") };
            tabell.Columns.Add(ErGyldigOppholdsavslutningForISF);

            var ErGyldigFinansieringsmåteForISF = new DataColumn("ErGyldigFinansieringsmåteForISF") { DataType = Type.GetType("System.Boolean") };
            tabell.Columns.Add(ErGyldigFinansieringsmåteForISF);

            var ErGyldigTjenesteområdeForISF = new DataColumn("ErGyldigTjenesteområdeForISF") { DataType = Type.GetType("System.Boolean") };
            tabell.Columns.Add(ErGyldigTjenesteområdeForISF);

            var ErGyldigTjenesteinnholdForISF = new DataColumn("ErGyldigTjenesteinnholdForISF") { DataType = Type.GetType("System.Boolean") };
            tabell.Columns.Add(ErGyldigTjenesteinnholdForISF);

            var ErTellendeISFOpphold = new DataColumn("ErTellendeISFOpphold") { DataType = Type.GetType("System.Boolean") };
            tabell.Columns.Add(ErTellendeISFOpphold);

            // PoengtilleggSærskiltAmbulantKonsultasjon comes last among the columns, after the ISF
            // flags, and it is also filled last in LeggTilOppholdPoeng.
            var PoengtilleggSærskiltAmbulantKonsultasjon = new DataColumn("PoengtilleggSærskiltAmbulantKonsultasjon") { DataType = Type.GetType("System.Decimal") };
            tabell.Columns.Add(PoengtilleggSærskiltAmbulantKonsultasjon);

            return tabell;
        }

        /// <summary>
        /// Copies one OppholdPoeng into a new row, keyed by the id that Lagre computed, and appends
        /// it. Cells are set by column name, so the order of assignments need not follow the column
        /// order in LagOppholdPoengTabell. For example, PoengtilleggMedikamentellKreftbehandling is
        /// set near the end but was added as the thirteenth column, and the Tjenesteområde and
        /// Finansieringsmåte flags are set in swapped order.
        /// </summary>
        private void LeggTilOppholdPoeng(DataTable tabell, long id, OppholdPoeng poeng)
        {
            DataRow row = tabell.NewRow();
            // Unlike LeggTilOpphold, no value here is checked for null or replaced with
            // DBNull.Value; each cell takes the property value directly.
            row["Id"] = id;
            row["Poengsum"] = poeng.Poengsum;
            row["DRGBasispoeng"] = poeng.DRGBasispoeng;
            row["PoengtilleggRehabiliteringPrimærVanlig"] = poeng.PoengtilleggRehabiliteringPrimærVanlig;
            row["PoengtilleggRehabiliteringPrimærKompleks"] = poeng.PoengtilleggRehabiliteringPrimærKompleks;
            row["PoengtilleggRehabiliteringSekundær"] = poeng.PoengtilleggRehabiliteringSekundær;
            row["PoengtilleggLangLiggetid"] = poeng.PoengtilleggLangLiggetid;
            row["PoengtilleggOrgandonasjon"] = poeng.PoengtilleggOrgandonasjon;
            row["PoengtilleggPalliativBehandling"] = poeng.PoengtilleggPalliativBehandling;
            row["PoengtilleggGrupperettetPasientopplæring"] = poeng.PoengtilleggGrupperettetPasientopplæring;
            row["PoengtilleggMultipleLegekonsultasjoner"] = poeng.PoengtilleggMultipleLegekonsultasjoner;
            row["PoengtilleggBrannskadebehandlingHaukeland"] = poeng.PoengtilleggBrannskadebehandlingHaukeland;
            row["PoengfradragRituellOmskjæring"] = poeng.PoengfradragRituellOmskjæring;
            row["PoengfradragAssistertInseminasjon"] = poeng.PoengfradragAssistertInseminasjon;
            row["PoengfradragSteriliseringSomHovedtilstand"] = poeng.PoengfradragSteriliseringSomHovedtilstand;
            row["ISFPoeng"] = poeng.ISFPoeng;
            row["ErGyldigBostedForISF"] = poeng.ErGyldigBostedForISF;
            row["ErGyldigHelsepersonOgDRGForISF"] = poeng.ErGyldigHelsepersonOgDRGForISF;
            row["ErGyldigEnhetOgDRGForISF"] = poeng.ErGyldigEnhetOgDRGForISF;
            row["ErGyldigOppholdsavslutningForISF"] = poeng.ErGyldigOppholdsavslutningForISF;
            row["ErGyldigTjenesteområdeForISF"] = poeng.ErGyldigTjenesteområdeForISF;
            row["ErGyldigFinansieringsmåteForISF"] = poeng.ErGyldigFinansieringsmåteForISF;
            row["PoengtilleggMedikamentellKreftbehandling"] = poeng.PoengtilleggMedikamentellKreftbehandling;
            row["ErGyldigTjenesteinnholdForISF"] = poeng.ErGyldigTjenesteinnholdForISF;
            row["ErTellendeISFOpphold"] = poeng.ErTellendeISFOpphold;
            row["PoengtilleggSærskiltAmbulantKonsultasjon"] = poeng.PoengtilleggSærskiltAmbulantKonsultasjon;
            tabell.Rows.Add(row);
        }
    }
}

/*
 * Writes the score breakdown of each stay to a database table. Lagre builds an empty DataTable
 * named OppholdPoeng with decimal, boolean and nullable columns, adds one row per Opphold from its
 * Poeng object, and hands the filled table to LagreTabell inherited from AdoBase. Each row keeps
 * the Id already on the Poeng object, so no keys are generated here. The table builder and the row
 * filler must agree on column names, because rows are filled by name and an unknown name makes the
 * DataRow indexer throw. The time taken by the whole save is logged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Data;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using System.Data.SqlClient;

namespace SYLAVEL.Støtteklient.Ado
{
    internal class OppholdPoengAdo : AdoBase
    {
        private readonly ILogger _logger;

        public OppholdPoengAdo(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Builds the table, fills it in the order of oppholdsListe, saves it and logs the elapsed
        /// time. An empty list still creates the table and passes it to LagreTabell with no rows.
        /// </summary>
        internal void Lagre(IEnumerable<Opphold> oppholdsListe)
        {
            // The stopwatch starts before the table is built, so the logged time covers building,
            // filling and saving.
            Stopwatch stopwatch = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell Opphold.Poeng");
            // The using block disposes the DataTable after the save, and also when LagreTabell
            // throws. In that case the elapsed-time line is not logged.
            using(DataTable poengtabell = LagOppholdPoengTabell())
            {
                foreach(Opphold opphold in oppholdsListe)
                {
                    // Only opphold.Poeng is read, so each stay yields exactly one row.
                    LeggTilOppholdPoeng(poengtabell, opphold.Poeng);
                }

                LagreTabell(poengtabell);
            }
            stopwatch.Stop();
            _logger.Info("Lagringstid for Opphold.Poeng: " + stopwatch.Elapsed.ToString());
        }

        /// <summary>
        /// Defines the table's shape as column names with CLR types. Type.GetType on these system
        /// type names yields long, decimal and bool, which are the types the row values are
        /// converted to on assignment. A renamed or retyped column must be changed in
        /// LeggTilOppholdPoeng as well.
        /// </summary>
        private DataTable LagOppholdPoengTabell()
        {
            var tabell = new DataTable("OppholdPoeng");

            // Id is Int64 to hold the long Id carried by the Poeng object.
            var kolonneId = new DataColumn("Id") { DataType = Type.GetType("System.Int64") };
            tabell.Columns.Add(kolonneId);

            var kolonnePoengsum = new DataColumn("Poengsum") { DataType = Type.GetType("System.Decimal") };
            tabell.Columns.Add(kolonnePoengsum);

            var kolonneDRGBasispoeng = new DataColumn("DRGBasispoeng") { DataType = Type.GetType("System.Decimal") };
            tabell.Columns.Add(kolonneDRGBasispoeng);

            var kolonnePoengtilleggRehabiliteringPrimærVanlig = new DataColumn("PoengtilleggRehabiliteringPrimærVanlig") { DataType = Type.GetType("System.Decimal") };
            tabell.Columns.Add(kolonnePoengtilleggRehabiliteringPrimærVanlig);

            var kolonnePoengtilleggRehabiliteringPrimærKompleks = new DataColumn("PoengtilleggRehabiliteringPrimærKompleks") { DataType = Type.GetType("System.Decimal") };
            tabell.Columns.Add(kolonnePoengtilleggRehabiliteringPrimærKompleks);

            var kolonnePoengtilleggRehabiliteringSekundær = new DataColumn("PoengtilleggRehabiliteringSekundær") { DataType = Type.GetType("System.Decimal") };
            tabell.Columns.Add(kolonnePoengtilleggRehabiliteringSekundær);

            var kolonnePoengtilleggLangLiggetid = new DataColumn("PoengtilleggLangLiggetid") { DataType = Type.GetType("System.Decimal") };
            tabell.Columns.Add(kolonnePoengtilleggLangLiggetid);

            var kolonnePoengtilleggOrgandonasjon = new DataColumn("PoengtilleggOrgandonasjon") { DataType = Type.GetType("System.Decimal") };
            tabell.Columns.Add(kolonnePoengtilleggOrgandonasjon);

            var kolonnePoengtilleggPalliativBehandling = new DataColumn("PoengtilleggPalliativBehandling") { DataType = Type.GetType("System.Decimal") };
            tabell.Columns.Add(kolonnePoengtilleggPalliativBehandling);

            var kolonnePoengtilleggGrupperettetPasientopplæring = new DataColumn("PoengtilleggGrupperettetPasientopplæring") { DataType = Type.GetType("System.Decimal") };
            tabell.Columns.Add(kolonnePoengtilleggGrupperettetPasientopplæring);

            var kolonnePoengtilleggMultipleLegekonsultasjoner = new DataColumn("PoengtilleggMultipleLegekonsultasjoner") { DataType = Type.GetType("System.Decimal") };
            tabell.Columns.Add(kolonnePoengtilleggMultipleLegekonsultasjoner);

            var kolonnePoengtilleggBrannskadebehandlingHaukeland = new DataColumn("PoengtilleggBrannskadebehandlingHaukeland") { DataType = Type.GetType("System.Decimal") };
            tabell.Columns.Add(kolonnePoengtilleggBrannskadebehandlingHaukeland);

            var kolonnePoengtilleggMedikamentellKreftbehandling = new DataColumn("PoengtilleggMedikamentellKreftbehandling") { DataType = Type.GetType("System.Decimal") };
            tabell.Columns.Add(kolonnePoengtilleggMedikamentellKreftbehandling);

            var kolonnePoengfradragRituellOmskjæring = new DataColumn("PoengfradragRituellOmskjæring") { DataType = Type.GetType("System.Decimal") };
            tabell.Columns.Add(kolonnePoengfradragRituellOmskjæring);

            var kolonnePoengfradragAssistertInseminasjon = new DataColumn("PoengfradragAssistertInseminasjon") { DataType = Type.GetType("System.Decimal") };
            tabell.Columns.Add(kolonnePoengfradragAssistertInseminasjon);

            var kolonnePoengfradragSteriliseringSomHovedtilstand = new DataColumn("PoengfradragSteriliseringSomHovedtilstand") { DataType = Type.GetType("System.Decimal") };
            tabell.Columns.Add(kolonnePoengfradragSteriliseringSomHovedtilstand);

            // The summed ISF score column is not nullable, unlike the two share columns that
            // follow it.
            var kolonneISFPoeng = new DataColumn("ISFPoeng") { DataType = Type.GetType("System.Decimal") };
            tabell.Columns.Add(kolonneISFPoeng);

            // The two share columns take DBNull when the model's nullable value is empty.
            var kolonneISFPoengAndelForventet = new DataColumn("ISFPoengAndelForventet") { DataType = Type.GetType("System.Decimal"), AllowDBNull = true };
            tabell.Columns.Add(kolonneISFPoengAndelForventet);

            var kolonneISFPoengAndelBeregnet = new DataColumn("ISFPoengAndelBeregnet") { DataType = Type.GetType("System.Decimal"), AllowDBNull = true };
            tabell.Columns.Add(kolonneISFPoengAndelBeregnet);

            // The validity flags are plain booleans, so every row gets a true or false value for
            // each of them.
            var kolonneGyldigBosted = new DataColumn("ErGyldigBostedForISF") { DataType = Type.GetType("System.Boolean") };
            tabell.Columns.Add(kolonneGyldigBosted);

            var kolonneGyldigHelsepersonOgDRG = new DataColumn("ErGyldigHelsepersonOgDRGForISF") { DataType = Type.GetType("System.Boolean") };
            tabell.Columns.Add(kolonneGyldigHelsepersonOgDRG);

            var kolonneErGyldigEnhetOgDRGForISF = new DataColumn("ErGyldigEnhetOgDRGForISF") { DataType = Type.GetType("System.Boolean") };
            tabell.Columns.Add(kolonneErGyldigEnhetOgDRGForISF);

            var kolonneErGyldigOppholdsavslutningForISF = new DataColumn("ErGyldigOppholdsavslutningForISF") { DataType = Type.GetType("System.Boolean") };
            tabell.Columns.Add(kolonneErGyldigOppholdsavslutningForISF);

            var kolonneErGyldigFinansieringsmåteForISF = new DataColumn("ErGyldigFinansieringsmåteForISF") { DataType = Type.GetType("System.Boolean") };
            tabell.Columns.Add(kolonneErGyldigFinansieringsmåteForISF);

            var kolonneErGyldigTjenesteområdeForISF = new DataColumn("ErGyldigTjenesteområdeForISF") { DataType = Type.GetType("System.Boolean") };
            tabell.Columns.Add(kolonneErGyldigTjenesteområdeForISF);

            var kolonneErGyldigTjenesteinnholdForISF = new DataColumn("ErGyldigTjenesteinnholdForISF") { DataType = Type.GetType("System.Boolean") };
            tabell.Columns.Add(kolonneErGyldigTjenesteinnholdForISF);

            var kolonneErTellendeISFOpphold = new DataColumn("ErTellendeISFOpphold") { DataType = Type.GetType("System.Boolean") };
            tabell.Columns.Add(kolonneErTellendeISFOpphold);

            // This flag is the only nullable boolean in the table. A missing model value is stored
            // as DBNull rather than false.
            var kolonneErUavhengigAvTjenesteforløpForISFBeregning = new DataColumn("ErUavhengigAvTjenesteforløpForISFBeregning") { DataType = Type.GetType("System.Boolean"), AllowDBNull = true };
            tabell.Columns.Add(kolonneErUavhengigAvTjenesteforløpForISFBeregning);

            var kolonnePoengtilleggSærskiltAmbulantKonsultasjon = new DataColumn("PoengtilleggSærskiltAmbulantKonsultasjon") { DataType = Type.GetType("System.Decimal") };
            tabell.Columns.Add(kolonnePoengtilleggSærskiltAmbulantKonsultasjon);

            // This is the only deduction column that can hold DBNull.
            var kolonnePoengfradragKorteOpphold = new DataColumn("PoengfradragKorteOpphold") { DataType = Type.GetType("System.Decimal"), AllowDBNull = true };
            tabell.Columns.Add(kolonnePoengfradragKorteOpphold);

            var kolonnePoengtilleggKonsentrerteTverrfagligeHelsetilbud = new DataColumn("PoengtilleggKonsentrerteTverrfagligeHelsetilbud") { DataType = Type.GetType("System.Decimal") };
            tabell.Columns.Add(kolonnePoengtilleggKonsentrerteTverrfagligeHelsetilbud);

            var kolonnePoengtilleggEgenandel = new DataColumn("PoengtilleggEgenandel") { DataType = Type.GetType("System.Decimal") };
            tabell.Columns.Add(kolonnePoengtilleggEgenandel);

            return tabell;
        }

        /// <summary>
        /// Copies one Poeng object into a new row. Because values are assigned by column name, the
        /// order here need not follow the column order. For example,
        /// PoengtilleggMedikamentellKreftbehandling is set after the validity flags, although its
        /// column is defined before them.
        /// </summary>
        private void LeggTilOppholdPoeng(DataTable tabell, OppholdPoeng poeng)
        {
            // NewRow gives the row the table's schema but does not add the row to the table.
            DataRow rad = tabell.NewRow();
            rad["Id"] = poeng.Id;
            rad["Poengsum"] = poeng.Poengsum;
            rad["DRGBasispoeng"] = poeng.DRGBasispoeng;
            rad["PoengtilleggRehabiliteringPrimærVanlig"] = poeng.PoengtilleggRehabiliteringPrimærVanlig;
            rad["PoengtilleggRehabiliteringPrimærKompleks"] = poeng.PoengtilleggRehabiliteringPrimærKompleks;
            rad["PoengtilleggRehabiliteringSekundær"] = poeng.PoengtilleggRehabiliteringSekundær;
            rad["PoengtilleggLangLiggetid"] = poeng.PoengtilleggLangLiggetid;
            rad["PoengtilleggOrgandonasjon"] = poeng.PoengtilleggOrgandonasjon;
            rad["PoengtilleggPalliativBehandling"] = poeng.PoengtilleggPalliativBehandling;
            rad["PoengtilleggGrupperettetPasientopplæring"] = poeng.PoengtilleggGrupperettetPasientopplæring;
            rad["PoengtilleggMultipleLegekonsultasjoner"] = poeng.PoengtilleggMultipleLegekonsultasjoner;
            rad["PoengtilleggBrannskadebehandlingHaukeland"] = poeng.PoengtilleggBrannskadebehandlingHaukeland;
            rad["PoengfradragRituellOmskjæring"] = poeng.PoengfradragRituellOmskjæring;
            rad["PoengfradragAssistertInseminasjon"] = poeng.PoengfradragAssistertInseminasjon;
            rad["PoengfradragSteriliseringSomHovedtilstand"] = poeng.PoengfradragSteriliseringSomHovedtilstand;
            rad["ISFPoeng"] = poeng.ISFPoeng;
            // An empty nullable value becomes DBNull.Value. The cast to object gives both branches
            // of the conditional a common type, because decimal and DBNull have none. For example,
            // null is stored as DBNull and 0.75 is stored as 0.75.
            rad["ISFPoengAndelForventet"] = poeng.ISFPoengAndelForventet.HasValue ? poeng.ISFPoengAndelForventet.Value : (object)DBNull.Value;
            rad["ISFPoengAndelBeregnet"] = poeng.ISFPoengAndelBeregnet.HasValue ? poeng.ISFPoengAndelBeregnet.Value : (object)DBNull.Value;
            rad["ErGyldigBostedForISF"] = poeng.ErGyldigBostedForISF;
            rad["ErGyldigHelsepersonOgDRGForISF"] = poeng.ErGyldigHelsepersonOgDRGForISF;
            rad["ErGyldigEnhetOgDRGForISF"] = poeng.ErGyldigEnhetOgDRGForISF;
            rad["ErGyldigOppholdsavslutningForISF"] = poeng.ErGyldigOppholdsavslutningForISF;
            rad["ErGyldigTjenesteområdeForISF"] = poeng.ErGyldigTjenesteområdeForISF;
            rad["ErGyldigFinansieringsmåteForISF"] = poeng.ErGyldigFinansieringsmåteForISF;
            rad["PoengtilleggMedikamentellKreftbehandling"] = poeng.PoengtilleggMedikamentellKreftbehandling;
            rad["ErGyldigTjenesteinnholdForISF"] = poeng.ErGyldigTjenesteinnholdForISF;
            rad["ErTellendeISFOpphold"] = poeng.ErTellendeISFOpphold;
            // This is the same null-to-DBNull mapping as above, here for a nullable boolean.
            rad["ErUavhengigAvTjenesteforløpForISFBeregning"] = poeng.ErUavhengigAvTjenesteforløpForISFBeregning.HasValue ? poeng.ErUavhengigAvTjenesteforløpForISFBeregning.Value : (object)DBNull.Value;
            rad["PoengtilleggSærskiltAmbulantKonsultasjon"] = poeng.PoengtilleggSærskiltAmbulantKonsultasjon;
            // The short-stay deduction follows the same rule: when it has no value, the column
            // holds DBNull instead of zero.
            rad["PoengfradragKorteOpphold"] = poeng.PoengfradragKorteOpphold.HasValue ? poeng.PoengfradragKorteOpphold.Value : (object)DBNull.Value;
            rad["PoengtilleggKonsentrerteTverrfagligeHelsetilbud"] = poeng.PoengtilleggKonsentrerteTverrfagligeHelsetilbud;
            rad["PoengtilleggEgenandel"] = poeng.PoengtilleggEgenandel;
            // The row becomes part of the table only here, after every field is set.
            tabell.Rows.Add(rad);
        }
    }
}

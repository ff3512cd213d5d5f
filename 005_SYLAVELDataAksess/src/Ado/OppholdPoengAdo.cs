/*
 * Writes the OppholdPoeng object of each Opphold as one row of a DataTable named OppholdPoeng. The
 * table is saved with a single LagreTabell call from AdoBase once every stay has been added.
 * LagOppholdPoengTabell defines the columns, LeggTilOppholdPoeng fills one row per stay, and Lagre
 * ties them together and logs the elapsed time. The row Id is the OppholdPoeng object's own Id,
 * the same value OppholdAdo writes into Poeng_Id of the Opphold table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using SYLAVEL.Logg;
using SYLAVEL.Modell;

namespace SYLAVEL.DataAksess.Ado;

/// <summary>
/// Holds only the logger, and each Lagre call builds a fresh table, so an instance can be reused.
/// </summary>
[ExcludeFromCodeCoverage]
internal class OppholdPoengAdo : AdoBase
{
    /// <summary>
    /// Used only for the start and timing messages in Lagre. It is not checked for null.
    /// </summary>
    private readonly ISylavelLogger _logger;

    public OppholdPoengAdo(ISylavelLogger logger)
    {
        _logger = logger;
    }

    /// <summary>
    /// There is no intermediate save here: every row stays in memory until the single LagreTabell
    /// call. Each Opphold must carry a non-null Poeng, because LeggTilOppholdPoeng reads poeng.Id
    /// immediately. A null Poeng throws NullReferenceException before anything is saved.
    /// </summary>
    internal void Lagre(IEnumerable<Opphold> oppholdsListe)
    {
        var sw = Stopwatch.StartNew();
        _logger.Info("Lagrer tabell Opphold.Poeng");

        // The using block disposes the table even when filling or saving throws. The timing line
        // after the block then does not run.
        using (var tabell = LagOppholdPoengTabell())
        {
            foreach (var r in oppholdsListe)
            {
                LeggTilOppholdPoeng(tabell, r.Poeng);
            }

            // Called once after the loop, also for an empty input, in which case the table has
            // columns but no rows.
            LagreTabell(tabell);
        }

        sw.Stop();
        _logger.Info("Lagringstid for Opphold.Poeng: " + sw.Elapsed);
    }

    /// <summary>
    /// Defines names and types only, with no key or uniqueness, so duplicate Ids are not caught
    /// here. The names must match the indexer strings in LeggTilOppholdPoeng. An unknown name there
    /// throws ArgumentException when the row is filled.
    /// </summary>
    private DataTable LagOppholdPoengTabell()
    {
        var tabell = new DataTable("OppholdPoeng");

        var søylePrimærnøkkel = new DataColumn("Id")
        {
            DataType = Type.GetType("System.Int64")
        };
        tabell.Columns.Add(søylePrimærnøkkel);

        // The local is named søyleOpphold but defines the Poengsum column. Only the string passed
        // to DataColumn matters to the table.
        var søyleOpphold = new DataColumn("Poengsum")
        {
            DataType = Type.GetType("System.Decimal")
        };
        tabell.Columns.Add(søyleOpphold);

        var søyleDRGBasispoeng = new DataColumn("DRGBasispoeng")
        {
            DataType = Type.GetType("System.Decimal")
        };
        tabell.Columns.Add(søyleDRGBasispoeng);

        // Decimal columns defined without AllowDBNull receive the model value directly in
        // LeggTilOppholdPoeng, with no DBNull branch.
        var søylePoengtilleggRehabiliteringPrimærVanlig =
            new DataColumn("PoengtilleggRehabiliteringPrimærVanlig")
            {
                DataType = Type.GetType("System.Decimal")
            };
        tabell.Columns.Add(søylePoengtilleggRehabiliteringPrimærVanlig);

        var søylePoengtilleggRehabiliteringPrimærKompleks =
            new DataColumn("PoengtilleggRehabiliteringPrimærKompleks")
            {
                DataType = Type.GetType("System.Decimal")
            };
        tabell.Columns.Add(søylePoengtilleggRehabiliteringPrimærKompleks);

        var søylePoengtilleggRehabiliteringSekundær =
            new DataColumn("PoengtilleggRehabiliteringSekundær")
            {
                DataType = Type.GetType("System.Decimal")
            };
        tabell.Columns.Add(søylePoengtilleggRehabiliteringSekundær);

        var søylePoengtilleggLangLiggetid =
            new DataColumn("PoengtilleggLangLiggetid") { DataType = Type.GetType("System.Decimal") };
        tabell.Columns.Add(søylePoengtilleggLangLiggetid);

        var søylePoengtilleggOrgandonasjon =
            new DataColumn("PoengtilleggOrgandonasjon") { DataType = Type.GetType("System.Decimal") };
        tabell.Columns.Add(søylePoengtilleggOrgandonasjon);

        var søylePoengtilleggPalliativBehandling =
            new DataColumn("PoengtilleggPalliativBehandling") { DataType = Type.GetType("System.Decimal") };
        tabell.Columns.Add(søylePoengtilleggPalliativBehandling);

        var søylePoengtilleggGrupperettetPasientopplæring =
            new DataColumn("PoengtilleggGrupperettetPasientopplæring") { DataType = Type.GetType("System.Decimal") };
        tabell.Columns.Add(søylePoengtilleggGrupperettetPasientopplæring);

        var søylePoengtilleggMultipleLegekonsultasjoner =
            new DataColumn("PoengtilleggMultipleLegekonsultasjoner")
            { DataType = Type.GetType("System.Decimal") };
        tabell.Columns.Add(søylePoengtilleggMultipleLegekonsultasjoner);

        var søylePoengtilleggBrannskadebehandlingHaukeland = new DataColumn(
            "PoengtilleggBrannskadebehandlingHaukeland") { DataType = Type.GetType("System.Decimal") };
        tabell.Columns.Add(søylePoengtilleggBrannskadebehandlingHaukeland);

        var søylePoengtilleggMedikamentellKreftbehandling =
            new DataColumn("PoengtilleggMedikamentellKreftbehandling")
            { DataType = Type.GetType("System.Decimal") };
        tabell.Columns.Add(søylePoengtilleggMedikamentellKreftbehandling);

        var søylePoengfradragRituellOmskjæring =
            new DataColumn("PoengfradragRituellOmskjæring") { DataType = Type.GetType("System.Decimal") };
        tabell.Columns.Add(søylePoengfradragRituellOmskjæring);

        var søylePoengfradragAssistertInseminasjon =
            new DataColumn("PoengfradragAssistertInseminasjon") { DataType = Type.GetType("System.Decimal") };
        tabell.Columns.Add(søylePoengfradragAssistertInseminasjon);

        var søylePoengfradragSteriliseringSomHovedtilstand =
            new DataColumn("PoengfradragSteriliseringSomHovedtilstand")
            { DataType = Type.GetType("System.Decimal") };
        tabell.Columns.Add(søylePoengfradragSteriliseringSomHovedtilstand);

        var søyleISFPoeng = new DataColumn("ISFPoeng") { DataType = Type.GetType("System.Decimal") };
        tabell.Columns.Add(søyleISFPoeng);

        // Besides PoengfradragKorteOpphold, these two are the only decimal columns flagged
        // AllowDBNull. They match the three HasValue checks in LeggTilOppholdPoeng.
        var søyleISFPoengAndelForventet = new DataColumn("ISFPoengAndelForventet")
        {
            DataType = Type.GetType("System.Decimal"),
            AllowDBNull = true
        };
        tabell.Columns.Add(søyleISFPoengAndelForventet);

        var søyleISFPoengAndelBeregnet = new DataColumn("ISFPoengAndelBeregnet")
        {
            DataType = Type.GetType("System.Decimal"),
            AllowDBNull = true
        };
        tabell.Columns.Add(søyleISFPoengAndelBeregnet);

        // The ErGyldig flags and ErTellendeISFOpphold are copied directly from the model.
        // ErUavhengigAvTjenesteforløpForISFBeregning, further down, is the one boolean column
        // filled with DBNull.Value when the model value is unset.
        var søyleErGyldigBostedForISF = new DataColumn("ErGyldigBostedForISF")
        {
            DataType = Type.GetType("System.Boolean")
        };
        tabell.Columns.Add(søyleErGyldigBostedForISF);

        var søyleErGyldigHelsepersonOgDRGForISF = new DataColumn("ErGyldigHelsepersonOgDRGForISF")
        {
            DataType = Type.GetType("System.Boolean")
        };
        tabell.Columns.Add(søyleErGyldigHelsepersonOgDRGForISF);

        var søyleErGyldigEnhetOgDRGForISF = new DataColumn("ErGyldigEnhetOgDRGForISF")
        {
            DataType = Type.GetType("System.Boolean")
        };
        tabell.Columns.Add(søyleErGyldigEnhetOgDRGForISF);

        var søyleErGyldigOppholdsavslutningForISF = new DataColumn("ErGyldigOppholdsavslutningForISF")
        {
            DataType = Type.GetType("System.Boolean")
        };
        tabell.Columns.Add(søyleErGyldigOppholdsavslutningForISF);

        var søyleErGyldigFinansieringsmåteForISF = new DataColumn("ErGyldigFinansieringsmåteForISF")
        {
            DataType = Type.GetType("System.Boolean")
        };
        tabell.Columns.Add(søyleErGyldigFinansieringsmåteForISF);

        var søyleErGyldigTjenesteområdeForISF = new DataColumn("ErGyldigTjenesteområdeForISF")
        {
            DataType = Type.GetType("System.Boolean")
        };
        tabell.Columns.Add(søyleErGyldigTjenesteområdeForISF);

        var søyleErGyldigTjenesteinnholdForISF = new DataColumn("ErGyldigTjenesteinnholdForISF")
        {
            DataType = Type.GetType("System.Boolean")
        };
        tabell.Columns.Add(søyleErGyldigTjenesteinnholdForISF);

        var søyleErTellendeISFOpphold = new DataColumn("ErTellendeISFOpphold")
        {
            DataType = Type.GetType("System.Boolean")
        };
        tabell.Columns.Add(søyleErTellendeISFOpphold);

        var søyleErUavhengigAvTjenesteforløpForISFBeregning =
            new DataColumn("ErUavhengigAvTjenesteforløpForISFBeregning")
            {
                DataType = Type.GetType("System.Boolean"),
                AllowDBNull = true
            };
        tabell.Columns.Add(søyleErUavhengigAvTjenesteforløpForISFBeregning);

        // Columns added from here on come last in the table. Column position follows the order of
        // Columns.Add, not the order of assignment in LeggTilOppholdPoeng.
        var søylePoengtilleggSærskiltAmbulantKonsultasjon
            = new DataColumn("PoengtilleggSærskiltAmbulantKonsultasjon")
            { DataType = Type.GetType("System.Decimal") };
        tabell.Columns.Add(søylePoengtilleggSærskiltAmbulantKonsultasjon);

        var søylePoengtilleggKonsentrerteTverrfagligeHelsetilbud
            = new DataColumn("PoengtilleggKonsentrerteTverrfagligeHelsetilbud")
            { DataType = Type.GetType("System.Decimal") };
        tabell.Columns.Add(søylePoengtilleggKonsentrerteTverrfagligeHelsetilbud);

        // Unlike the other Poengfradrag columns, this one is nullable in the model. An empty value
        // is stored as DBNull.Value.
        var søylePoengfradragKorteOpphold =
            new DataColumn("PoengfradragKorteOpphold") { DataType = Type.GetType("System.Decimal"), AllowDBNull = true};
        tabell.Columns.Add(søylePoengfradragKorteOpphold);

        var søylePoengtilleggEgenandel =
            new DataColumn("PoengtilleggEgenandel") { DataType = Type.GetType("System.Decimal") };
        tabell.Columns.Add(søylePoengtilleggEgenandel);

        return tabell;
    }

    /// <summary>
    /// Builds one detached row from poeng, assigns every column defined in LagOppholdPoengTabell,
    /// and appends the row. The assignment order differs from the column order. For example,
    /// PoengtilleggMedikamentellKreftbehandling is set among the ISF flags, which has no effect
    /// because cells are addressed by name.
    /// </summary>
    private void LeggTilOppholdPoeng(DataTable tabell, OppholdPoeng poeng)
    {
        var rad = tabell.NewRow();

        // The Id comes from the model rather than from a counter, as it does in
        // OppholdHelsepersonAdo, so whatever value the model holds is written, duplicates
        // included.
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
        // An empty nullable becomes DBNull.Value. Otherwise .Value is taken, so the cell holds a
        // plain decimal.
        rad["ISFPoengAndelForventet"] =
            poeng.ISFPoengAndelForventet.HasValue ? poeng.ISFPoengAndelForventet.Value : DBNull.Value;
        rad["ISFPoengAndelBeregnet"] =
            poeng.ISFPoengAndelBeregnet.HasValue ? poeng.ISFPoengAndelBeregnet.Value : DBNull.Value;
        rad["ErGyldigBostedForISF"] = poeng.ErGyldigBostedForISF;
        rad["ErGyldigHelsepersonOgDRGForISF"] = poeng.ErGyldigHelsepersonOgDRGForISF;
        rad["ErGyldigEnhetOgDRGForISF"] = poeng.ErGyldigEnhetOgDRGForISF;
        rad["ErGyldigOppholdsavslutningForISF"] = poeng.ErGyldigOppholdsavslutningForISF;
        rad["ErGyldigTjenesteområdeForISF"] = poeng.ErGyldigTjenesteområdeForISF;
        rad["ErGyldigFinansieringsmåteForISF"] = poeng.ErGyldigFinansieringsmåteForISF;
        rad["PoengtilleggMedikamentellKreftbehandling"] = poeng.PoengtilleggMedikamentellKreftbehandling;
        rad["ErGyldigTjenesteinnholdForISF"] = poeng.ErGyldigTjenesteinnholdForISF;
        rad["ErTellendeISFOpphold"] = poeng.ErTellendeISFOpphold;
        // The only boolean in this method with a HasValue branch, matching the single boolean
        // column defined with AllowDBNull.
        rad["ErUavhengigAvTjenesteforløpForISFBeregning"] = poeng.ErUavhengigAvTjenesteforløpForISFBeregning.HasValue
            ? poeng.ErUavhengigAvTjenesteforløpForISFBeregning.Value
            : DBNull.Value;
        rad["PoengtilleggSærskiltAmbulantKonsultasjon"] = poeng.PoengtilleggSærskiltAmbulantKonsultasjon;
        rad["PoengtilleggKonsentrerteTverrfagligeHelsetilbud"] = poeng.PoengtilleggKonsentrerteTverrfagligeHelsetilbud;
        rad["PoengfradragKorteOpphold"] = poeng.PoengfradragKorteOpphold.HasValue
            ? poeng.PoengfradragKorteOpphold.Value
            : DBNull.Value;

        rad["PoengtilleggEgenandel"] = poeng.PoengtilleggEgenandel;

        // The row joins the table only here, so an exception while filling it leaves earlier rows
        // in place and this one absent.
        tabell.Rows.Add(rad);
    }
}

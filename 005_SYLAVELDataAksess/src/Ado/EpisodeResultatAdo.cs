/*
 * Writes a batch of EpisodeResultat objects to the Episode.EpisodeResultat table. Lagre builds an
 * empty DataTable from a fixed column schema, copies each result into one row, and hands the
 * filled table to LagreTabell inherited from AdoBase. LagEpisodeResultatTabell defines the columns
 * and LeggTilEpisodeResultat fills them by the same names, so the two must change together. A name
 * set in LeggTilEpisodeResultat but missing from the schema makes the DataRow string indexer
 * throw. A column added to the schema but never set stays DBNull. Nullable model values are
 * written as DBNull, and the whole save is timed and logged.
 */
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using SYLAVEL.Logg;
using SYLAVEL.Modell;

namespace SYLAVEL.DataAksess.Ado;

[ExcludeFromCodeCoverage]
internal class EpisodeResultatAdo(ISylavelLogger logger) : AdoBase
{
    private readonly ISylavelLogger _logger = logger;

    /// <summary>
    /// Builds the whole table in memory and then makes one LagreTabell call. An empty list still
    /// produces an empty table, and that table is still passed on. The logged elapsed time covers
    /// schema creation, row filling and the save together.
    /// </summary>
    internal void Lagre(IList<EpisodeResultat> resultater)
    {
        var stopwatch = Stopwatch.StartNew();

        _logger.Info("Lagrer tabell Episode.EpisodeResultat");

        // The using block disposes the DataTable once LagreTabell returns or throws. If it throws,
        // the exception leaves the method before the stopwatch stops, so the timing line is not
        // logged.
        using (var episodeResultatTabell = LagEpisodeResultatTabell())
        {
            foreach (var episodeResultat in resultater)
            {
                LeggTilEpisodeResultat(episodeResultatTabell, episodeResultat);
            }

            LagreTabell(episodeResultatTabell);
        }

        stopwatch.Stop();

        _logger.Info("Lagringstid for Episode.EpisodeResultat: " + stopwatch.Elapsed);
    }

    /// <summary>
    /// Creates the column schema. Each column is named after the model property, through nameof or
    /// an identical string literal, because that name is what LeggTilEpisodeResultat indexes by.
    /// DataColumn.AllowDBNull defaults to true, so columns here that do not set it still accept
    /// DBNull. The explicit AllowDBNull = true lines only mark the columns fed from nullable
    /// values.
    /// </summary>
    private DataTable LagEpisodeResultatTabell()
    {
        var episodeResultatTabell = new DataTable("EpisodeResultat");

        // Type.GetType with a full System type name resolves the same core type as typeof would,
        // here long; the same pattern gives bool, int, string, decimal and DateTime further down.
        var episodeKolonne = new DataColumn(nameof(EpisodeResultat.Episode_Id))
        {
            DataType = Type.GetType("System.Int64")
        };
        episodeResultatTabell.Columns.Add(episodeKolonne);

        var erPasientBosattINorgeKolonne = new DataColumn(nameof(EpisodeResultat.ErPasientBosattINorge))
        {
            DataType = Type.GetType("System.Boolean")
        };
        episodeResultatTabell.Columns.Add(erPasientBosattINorgeKolonne);

        var drgGrupperingAlderKolonne = new DataColumn(nameof(EpisodeResultat.DRGGrupperingAlder))
        {
            DataType = Type.GetType("System.Int32"),
            AllowDBNull = true
        };
        episodeResultatTabell.Columns.Add(drgGrupperingAlderKolonne);

        var erLaboratorietjenesteKolonne = new DataColumn(nameof(EpisodeResultat.ErLaboratorietjeneste))
        {
            DataType = Type.GetType("System.Boolean")
        };
        episodeResultatTabell.Columns.Add(erLaboratorietjenesteKolonne);

        var losDøgnskillerKolonne = new DataColumn(nameof(EpisodeResultat.LOSDøgnskiller))
        {
            DataType = Type.GetType("System.Int32"),
            AllowDBNull = true
        };
        episodeResultatTabell.Columns.Add(losDøgnskillerKolonne);

        var losDagerKolonne = new DataColumn(nameof(EpisodeResultat.LOSDager))
        {
            DataType = Type.GetType("System.Int32"),
            AllowDBNull = true
        };
        episodeResultatTabell.Columns.Add(losDagerKolonne);

        var drgGrupperingVarighetKolonne = new DataColumn(nameof(EpisodeResultat.DRGGrupperingVarighet))
        {
            DataType = Type.GetType("System.Int32"),
            AllowDBNull = true
        };
        episodeResultatTabell.Columns.Add(drgGrupperingVarighetKolonne);

        var drgGrupperingAvslutningsmåteKolonne =
            new DataColumn(nameof(EpisodeResultat.DRGGrupperingAvslutningsmåte))
            {
                DataType = Type.GetType("System.String"),
                AllowDBNull = true
            };
        episodeResultatTabell.Columns.Add(drgGrupperingAvslutningsmåteKolonne);

        var los24TimersperioderKolonne = new DataColumn(nameof(EpisodeResultat.LOS24Timersperioder))
        {
            DataType = Type.GetType("System.Decimal"),
            AllowDBNull = true
        };
        episodeResultatTabell.Columns.Add(los24TimersperioderKolonne);

        // From here several columns are named by string literals instead of nameof. They must
        // equal the literals used in LeggTilEpisodeResultat, and renaming the model property will
        // not update them.
        var erSærfinansiertKolonne = new DataColumn("ErSærfinansiert")
        {
            DataType = Type.GetType("System.Boolean")
        };
        episodeResultatTabell.Columns.Add(erSærfinansiertKolonne);

        var erGyldigForOppholdskonstruksjonKolonne = new DataColumn("ErGyldigForOppholdskonstruksjon")
        {
            DataType = Type.GetType("System.Boolean")
        };
        episodeResultatTabell.Columns.Add(erGyldigForOppholdskonstruksjonKolonne);

        var erGyldigForOppholdsbeskrivelseKolonne = new DataColumn("ErGyldigForOppholdsbeskrivelse")
        {
            DataType = Type.GetType("System.Boolean")
        };
        episodeResultatTabell.Columns.Add(erGyldigForOppholdsbeskrivelseKolonne);

        var spesialiseringKolonne = new DataColumn("Spesialisering")
        {
            DataType = Type.GetType("System.Int32")
        };
        episodeResultatTabell.Columns.Add(spesialiseringKolonne);

        // Only the string "ErPHVEllerTSB" matters for matching the indexer in
        // LeggTilEpisodeResultat; the differing spelling of the local variable has no effect.
        var erPHVELerTSBKolonne = new DataColumn("ErPHVEllerTSB")
        {
            DataType = Type.GetType("System.Boolean")
        };
        episodeResultatTabell.Columns.Add(erPHVELerTSBKolonne);

        var erGyldigForOpprettelseAvSærtjenesteKolonne =
            new DataColumn(nameof(EpisodeResultat.ErGyldigForOpprettelseAvSærtjeneste))
            {
                DataType = Type.GetType("System.Boolean")
            };
        episodeResultatTabell.Columns.Add(erGyldigForOpprettelseAvSærtjenesteKolonne);

        var erDominantForOppholdsbeskrivelseKolonne =
            new DataColumn(nameof(EpisodeResultat.ErDominantForOppholdsbeskrivelse))
            {
                DataType = Type.GetType("System.Boolean")
            };
        episodeResultatTabell.Columns.Add(erDominantForOppholdsbeskrivelseKolonne);

        var erGyldigTelemedisinskHelsehjelpKolonne =
            new DataColumn(nameof(EpisodeResultat.ErGyldigTelemedisinskHelsehjelp))
            {
                DataType = Type.GetType("System.Boolean")
            };
        episodeResultatTabell.Columns.Add(erGyldigTelemedisinskHelsehjelpKolonne);

        var erIndirekteHelsehjelpKolonne = new DataColumn(nameof(EpisodeResultat.ErIndirekteHelsehjelp))
        {
            DataType = Type.GetType("System.Boolean")
        };
        episodeResultatTabell.Columns.Add(erIndirekteHelsehjelpKolonne);

        // The column name comes out as DRGBeregningResultat_Id, because nameof(EpisodeResultat.Id)
        // yields just "Id". AllowDBNull keeps its default of true, so a result with no
        // DRGBeregningResultat can store DBNull here.
        var drgBeregningResultat_IdKolonne =
            new DataColumn(nameof(EpisodeResultat.DRGBeregningResultat) + "_" + nameof(EpisodeResultat.Id))
            {
                DataType = Type.GetType("System.Int64")
            };
        episodeResultatTabell.Columns.Add(drgBeregningResultat_IdKolonne);

        var inneholderHjemmebasertPeriotonealdialyseKolonne =
            new DataColumn(nameof(EpisodeResultat.InneholderHjemmebasertPeriotonealdialyse))
            {
                DataType = Type.GetType("System.Boolean"),
            };
        episodeResultatTabell.Columns.Add(inneholderHjemmebasertPeriotonealdialyseKolonne);

        var inneholderPasientadministrertLegemiddelbehandlingKolonne =
            new DataColumn(nameof(EpisodeResultat.InneholderPasientadministrertLegemiddelbehandling))
            {
                DataType = Type.GetType("System.Boolean"),
            };
        episodeResultatTabell.Columns.Add(inneholderPasientadministrertLegemiddelbehandlingKolonne);

        // DateTime column that may hold DBNull, matching the nullable
        // FørsteUtskrivningsklartidspunkt written in LeggTilEpisodeResultat.
        var forsteUtskrivningsklartidspunktKolonne =
            new DataColumn(nameof(EpisodeResultat.FørsteUtskrivningsklartidspunkt))
            {
                DataType = Type.GetType("System.DateTime"),
                AllowDBNull = true
            };
        episodeResultatTabell.Columns.Add(forsteUtskrivningsklartidspunktKolonne);

        var erUtførtAvISFGodkjentAvdelingKolonne =
            new DataColumn(nameof(EpisodeResultat.ErUtførtAvISFGodkjentAvdeling))
            {
                DataType = Type.GetType("System.Boolean"),
            };
        episodeResultatTabell.Columns.Add(erUtførtAvISFGodkjentAvdelingKolonne);

        var erDodVedAnkomstKolonne = new DataColumn(nameof(EpisodeResultat.ErDødVedAnkomst))
        {
            DataType = Type.GetType("System.Boolean"),
        };
        episodeResultatTabell.Columns.Add(erDodVedAnkomstKolonne);

        var erIkkeReellPasientkontaktKolonne = new DataColumn(nameof(EpisodeResultat.ErIkkeReellPasientkontakt))
        {
            DataType = Type.GetType("System.Boolean"),
        };
        episodeResultatTabell.Columns.Add(erIkkeReellPasientkontaktKolonne);

        var erSamarbeidsaktivitetKolonne = new DataColumn(nameof(EpisodeResultat.ErSamarbeidsaktivitet))
        {
            DataType = Type.GetType("System.Boolean"),
        };
        episodeResultatTabell.Columns.Add(erSamarbeidsaktivitetKolonne);

        var erLysbehandlingKolonne = new DataColumn(nameof(EpisodeResultat.ErLysbehandling))
        {
            DataType = Type.GetType("System.Boolean"),
        };
        episodeResultatTabell.Columns.Add(erLysbehandlingKolonne);

        // EpisodeUtDatoTidAdo.Lagre filters on this same HarUtDatoTidInnsattAvSYLAVEL flag when it
        // picks which episodes get their UtDatoTid written back.
        var harUtDatoTidInnsattAvSYLAVEL = new DataColumn(nameof(EpisodeResultat.HarUtDatoTidInnsattAvSYLAVEL))
        {
            DataType = Type.GetType("System.Boolean"),
        };
        episodeResultatTabell.Columns.Add(harUtDatoTidInnsattAvSYLAVEL);
        return episodeResultatTabell;
    }
    /// <summary>
    /// Creates one row from a result and appends it. Each nullable value type is unwrapped with
    /// HasValue/Value, and DBNull.Value is written when it is empty. For example, LOSDager = null
    /// stores DBNull, while LOSDager = 3 stores 3. Each conditional is typed by the object-valued
    /// indexer, which lets an int branch and a DBNull branch share one expression.
    /// </summary>
    private void LeggTilEpisodeResultat(DataTable tabell, EpisodeResultat episodeResultat)
    {
        var row = tabell.NewRow();
        row[nameof(EpisodeResultat.Episode_Id)] = episodeResultat.Episode_Id;
        row[nameof(EpisodeResultat.ErPasientBosattINorge)] = episodeResultat.ErPasientBosattINorge;
        row[nameof(EpisodeResultat.DRGGrupperingAlder)] = episodeResultat.DRGGrupperingAlder.HasValue ? episodeResultat.DRGGrupperingAlder.Value : DBNull.Value;
        row[nameof(EpisodeResultat.ErLaboratorietjeneste)] = episodeResultat.ErLaboratorietjeneste;
        row[nameof(EpisodeResultat.LOSDøgnskiller)] = episodeResultat.LOSDøgnskiller.HasValue ? episodeResultat.LOSDøgnskiller.Value : DBNull.Value;
        row[nameof(EpisodeResultat.LOSDager)] = episodeResultat.LOSDager.HasValue ? episodeResultat.LOSDager.Value : DBNull.Value;
        row[nameof(EpisodeResultat.DRGGrupperingVarighet)] = episodeResultat.DRGGrupperingVarighet.HasValue ? episodeResultat.DRGGrupperingVarighet.Value : DBNull.Value;
        // The string column uses ?? with an object cast so that a null string becomes DBNull.Value
        // rather than a null reference.
        row[nameof(EpisodeResultat.DRGGrupperingAvslutningsmåte)] = episodeResultat.DRGGrupperingAvslutningsmåte ?? (object)DBNull.Value;
        row[nameof(EpisodeResultat.LOS24Timersperioder)] = episodeResultat.LOS24Timersperioder.HasValue ? episodeResultat.LOS24Timersperioder.Value : DBNull.Value;
        row["ErSærfinansiert"] = episodeResultat.ErSærfinansiert;
        row["ErGyldigForOppholdskonstruksjon"] = episodeResultat.ErGyldigForOppholdskonstruksjon;
        row["ErGyldigForOppholdsbeskrivelse"] = episodeResultat.ErGyldigForOppholdsbeskrivelse;
        row["Spesialisering"] = episodeResultat.Spesialisering;
        row["ErPHVEllerTSB"] = episodeResultat.ErPHVEllerTSB;
        row["ErGyldigForOpprettelseAvSærtjeneste"] = episodeResultat.ErGyldigForOpprettelseAvSærtjeneste;
        row["ErDominantForOppholdsbeskrivelse"] = episodeResultat.ErDominantForOppholdsbeskrivelse;
        row["ErGyldigTelemedisinskHelsehjelp"] = episodeResultat.ErGyldigTelemedisinskHelsehjelp;
        row["ErIndirekteHelsehjelp"] = episodeResultat.ErIndirekteHelsehjelp;
        // A missing DRGBeregningResultat gives DBNull. Otherwise only its Id is stored, which
        // links this row to that result by key.
        row[nameof(EpisodeResultat.DRGBeregningResultat) + "_" + nameof(EpisodeResultat.Id)] = episodeResultat.DRGBeregningResultat == null ? DBNull.Value : episodeResultat.DRGBeregningResultat.Id;
        row[nameof(EpisodeResultat.InneholderHjemmebasertPeriotonealdialyse)] = episodeResultat.InneholderHjemmebasertPeriotonealdialyse;
        row[nameof(EpisodeResultat.InneholderPasientadministrertLegemiddelbehandling)] = episodeResultat.InneholderPasientadministrertLegemiddelbehandling;
        row[nameof(EpisodeResultat.FørsteUtskrivningsklartidspunkt)] = episodeResultat.FørsteUtskrivningsklartidspunkt.HasValue ? episodeResultat.FørsteUtskrivningsklartidspunkt.Value : DBNull.Value;
        row[nameof(EpisodeResultat.ErUtførtAvISFGodkjentAvdeling)] = episodeResultat.ErUtførtAvISFGodkjentAvdeling;
        row[nameof(EpisodeResultat.ErDødVedAnkomst)] = episodeResultat.ErDødVedAnkomst;
        row[nameof(EpisodeResultat.ErIkkeReellPasientkontakt)] = episodeResultat.ErIkkeReellPasientkontakt;
        row[nameof(EpisodeResultat.ErSamarbeidsaktivitet)] = episodeResultat.ErSamarbeidsaktivitet;
        row[nameof(EpisodeResultat.ErLysbehandling)] = episodeResultat.ErLysbehandling;
        row[nameof(EpisodeResultat.HarUtDatoTidInnsattAvSYLAVEL)] = episodeResultat.HarUtDatoTidInnsattAvSYLAVEL;
        // Until this Add the row only carries the table's schema and is not part of Rows, so
        // LagreTabell would not see it.
        tabell.Rows.Add(row);
    }
}

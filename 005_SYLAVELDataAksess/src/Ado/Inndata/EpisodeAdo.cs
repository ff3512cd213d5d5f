/*
 * Copies a list of Episode objects into an in-memory Episode table and hands it to the inherited
 * LagreTabell, logging how long building and saving took. Lagre creates the table through
 * LagEpisodeTabell, adds one row per non-null episode through LeggTilEpisode, and saves once after
 * the loop. Each row links the episode to other records by Id. Avdelingsopphold and Kontakt are
 * optional and become database nulls when missing, while Pasient and Rapporteringsenhet are
 * required.
 */
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using SYLAVEL.Logg;
using SYLAVEL.Model;

namespace SYLAVEL.DataAksess.Ado.Inndata;

[ExcludeFromCodeCoverage(Justification = "Testes med integrasjonstester")]
internal class EpisodeAdo : AdoBase
{
    private readonly ILogger _logger;

    internal EpisodeAdo(ILogger logger)
    {
        _logger = logger;
    }

    internal void Lagre(List<Episode> episodeliste)
    {
        var stoppUr = Stopwatch.StartNew();
        _logger.Info("Lagrer tabell Episode");

        // The table is disposed when Lagre returns, after LagreTabell has run.
        using var episodeTabell = LagEpisodeTabell();

        foreach (var episode in episodeliste)
        {
            LeggTilEpisode(episodeTabell, episode);
        }

        // A single save covers all rows, once the loop has filled the table.
        LagreTabell(episodeTabell);

        stoppUr.Stop();
        _logger.Info($"Lagringstid for Episode: {stoppUr.Elapsed}");
    }

    /// <summary>
    /// Defines sixteen columns. Seven of them (Id, EpisodeId, Debitor, InnDatoTid, Omsorgsnivå,
    /// Pasient_Id, Rapporteringsenhet_Id) have AllowDBNull set to false, so Rows.Add throws if any
    /// of them holds a database null; the rest accept one.
    /// </summary>
    private DataTable LagEpisodeTabell()
    {
        var tabell = new DataTable("Episode");

        var idKolonne = new DataColumn("Id")
        {
            DataType = Type.GetType("System.Int64"),
            AllowDBNull = false
        };
        tabell.Columns.Add(idKolonne);

        var alderIDagerKolonne = new DataColumn("AlderIDager")
        {
            DataType = Type.GetType("System.Int32")
        };
        tabell.Columns.Add(alderIDagerKolonne);

        var episodeIdKolonne = new DataColumn("EpisodeId")
        {
            DataType = Type.GetType("System.String"),
            AllowDBNull = false
        };
        tabell.Columns.Add(episodeIdKolonne);

        var debitorKolonne = new DataColumn("Debitor")
        {
            DataType = Type.GetType("System.Int32"),
            AllowDBNull = false
        };
        tabell.Columns.Add(debitorKolonne);

        var folkeregistrertKommuneKolonne = new DataColumn("FolkeregistrertKommune")
        {
            DataType = Type.GetType("System.String")
        };
        tabell.Columns.Add(folkeregistrertKommuneKolonne);

        // InnDatoTid is required while UtDatoTid allows null, so an episode without an end time
        // can still be stored.
        var inDatoTidKolonne = new DataColumn("InnDatoTid")
        {
            DataType = Type.GetType("System.DateTime"),
            AllowDBNull = false
        };
        tabell.Columns.Add(inDatoTidKolonne);

        var utDatoTidKolonne = new DataColumn("UtDatoTid")
        {
            DataType = Type.GetType("System.DateTime")
        };
        tabell.Columns.Add(utDatoTidKolonne);

        var omsorgsnivåKolonne = new DataColumn("Omsorgsnivå")
        {
            DataType = Type.GetType("System.Int32"),
            AllowDBNull = false
        };
        tabell.Columns.Add(omsorgsnivåKolonne);

        var tilStedKolonne = new DataColumn("TilSted")
        {
            DataType = Type.GetType("System.Int32")
        };
        tabell.Columns.Add(tilStedKolonne);

        var inntilstandKolonne = new DataColumn("Inntilstand")
        {
            DataType = Type.GetType("System.Int32")
        };
        tabell.Columns.Add(inntilstandKolonne);

        var utTilstandKolonne = new DataColumn("UtTilstand")
        {
            DataType = Type.GetType("System.Int32")
        };
        tabell.Columns.Add(utTilstandKolonne);

        var innmåteHastegradKolonne = new DataColumn("InnmåteHastegrad")
        {
            DataType = Type.GetType("System.Int32")
        };
        tabell.Columns.Add(innmåteHastegradKolonne);

        var avdelingsoppholdId = new DataColumn("Avdelingsopphold_Id")
        {
            DataType = Type.GetType("System.Int64")
        };
        tabell.Columns.Add(avdelingsoppholdId);

        var kontaktIdKolonne = new DataColumn("Kontakt_Id")
        {
            DataType = Type.GetType("System.Int64")
        };
        tabell.Columns.Add(kontaktIdKolonne);

        var pasientIdKolonne = new DataColumn("Pasient_Id")
        {
            DataType = Type.GetType("System.Int64"),
            AllowDBNull = false
        };
        tabell.Columns.Add(pasientIdKolonne);

        var rapporteringsenhetIdKolonne = new DataColumn("Rapporteringsenhet_Id")
        {
            DataType = Type.GetType("System.Int64"),
            AllowDBNull = false
        };
        tabell.Columns.Add(rapporteringsenhetIdKolonne);

        return tabell;
    }

    private void LeggTilEpisode(DataTable tabell, Episode episode)
    {
        // Null entries are skipped without notice, so the table can have fewer rows than the list.
        if (episode == null) return;

        var kolonne = tabell.NewRow();
        kolonne["Id"] = episode.Id;
        // Nullable properties use ?? with a cast to object so both branches share one type. A
        // missing value is stored as DBNull rather than null.
        kolonne["AlderIDager"] = episode.AlderIDager ?? (object)DBNull.Value;
        kolonne["EpisodeId"] = episode.EpisodeId;
        kolonne["Debitor"] = episode.Debitor;
        kolonne["FolkeregistrertKommune"] = episode.FolkeregistrertKommune;
        kolonne["InnDatoTid"] = episode.InnDatoTid;
        kolonne["UtDatoTid"] = episode.UtDatoTid ?? (object)DBNull.Value;
        kolonne["Omsorgsnivå"] = episode.Omsorgsnivå;
        kolonne["TilSted"] = episode.TilSted ?? (object)DBNull.Value;
        kolonne["Inntilstand"] = episode.Inntilstand ?? (object)DBNull.Value;
        kolonne["UtTilstand"] = episode.UtTilstand ?? (object)DBNull.Value;
        kolonne["InnmåteHastegrad"] = episode.InnmåteHastegrad ?? (object)DBNull.Value;
        // The conditional expression is typed by its object target. A present Avdelingsopphold or
        // Kontakt contributes its Id, and a missing one stores a database null.
        kolonne["Avdelingsopphold_Id"] = episode.Avdelingsopphold != null ? episode.Avdelingsopphold.Id : DBNull.Value;
        kolonne["Kontakt_Id"] = episode.Kontakt != null ? episode.Kontakt.Id : DBNull.Value;
        // Pasient and Rapporteringsenhet are read without null checks, so an episode lacking
        // either throws before its row is added. Both values go into non-nullable columns.
        kolonne["Pasient_Id"] = episode.Pasient.Id;
        kolonne["Rapporteringsenhet_Id"] = episode.Rapporteringsenhet.Id;

        tabell.Rows.Add(kolonne);
    }
}

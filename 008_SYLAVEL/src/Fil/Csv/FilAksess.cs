/*
 * Finds a CSV file by name prefix anywhere below FilMappesti and returns its non-empty lines,
 * decoded as Latin-1. LesFil reads the file eagerly into an array. LesFil2 returns a lazy sequence
 * whose lines are read when the caller enumerates it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace SYLAVEL.Fil.Csv;

public class FilAksess
{
    public string? FilMappesti { get; set; }

    public FilAksess(string filMappesti = "")
    {
        FilMappesti = filMappesti;
    }

    public string[] LesFil(string filnavnBegynnerMed, bool filMåFinnes = true)
    {
        // Only the first match in Directory.GetFiles order is read. A prefix such as "Episode"
        // also matches longer file names that begin with it.
        var filer = Directory
            .GetFiles(FilMappesti, "*.csv", SearchOption.AllDirectories)
            .Select(filsti => new { filsti, filnavn = Path.GetFileName(filsti) })
            .Where(n => n.filnavn != null && n.filnavn.StartsWith(filnavnBegynnerMed))
            .Select(n => n.filsti);

        foreach (var fil in filer)
        {
            var tekst = File.ReadAllLines(fil, Encoding.Latin1).Where(p => p.Length > 0).ToArray();
            return tekst;
        }

        if (filMåFinnes)
        {
            throw new Exception($"Finner ikke konfigurasjonfil (csv) som begynner med {filnavnBegynnerMed}");
        }

        // The result is a single null entry, so a caller that skips one header row sees no data
        // rows.
        return new string[1];
    }

    public IEnumerable<string> LesFil2(string filnavnBegynnerMed, bool filMåFinnes = true)
    {
        var filer = Directory
            .GetFiles(FilMappesti, "*.csv", SearchOption.AllDirectories)
            .Select(filsti => new { filsti, filnavn = Path.GetFileName(filsti) })
            .Where(n => n.filnavn != null && n.filnavn.StartsWith(filnavnBegynnerMed))
            .Select(n => n.filsti);

        foreach (var fil in filer)
        {
            var tekst = File.ReadLines(fil, Encoding.Latin1).Where(p => p.Length > 0);
            return tekst;
        }

        if (filMåFinnes)
        {
            throw new Exception($"Finner ikke konfigurasjonfil (csv) som begynner med {filnavnBegynnerMed}");
        }

        return new string[1];
    }
}

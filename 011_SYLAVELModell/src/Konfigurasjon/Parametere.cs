/*
 * Turns the lines of a parameter file into typed run settings. The array constructor looks up each
 * setting by name: it takes the first line that contains the name and uses the text after that
 * line's last semicolon. Required settings go through GetVerdi and throw when missing. Optional
 * ones go through GetNullableVerdi and end up null. Dates and decimals parse with the nb-NO
 * culture, while NyUtDatoTid and NyInnDatoTid accept several invariant-culture date-time formats.
 */
using System.Globalization;
using System.Linq;

namespace SYLAVEL.Modell.Konfigurasjon;

public class Parametere
{
    /// <summary>
    /// Shared day-month-year format, used for the required dates and as the date-only fallback of
    /// the optional date-times.
    /// </summary>
    private const string DateFormatCommon = "dd.MM.yyyy";

    public long Id { get; set; }
    public DateTime RegelsettDato { get; set; }
    public int TidsgrenseForEpisoderITimer { get; set; }
    public string OrganisatoriskNivå { get; set; }  //ENHET, VIRKSOMHET ELLER HOVED
    public string DRGKomponentProduktversjon { get; set; }  //FineGrouper5.10.0.2014076, v5.15.0.2016032, v5.16.0.2016032 3178, v5.17.1.2019036 3178, v5.18.0.2020025 3178
    public int TrimpunktGrense { get; set; }
    public int DøgnskilleTerskelMinimum { get; set; }
    public int DøgnskilleTerskelMaksimum { get; set; }
    public decimal PoengPerDøgnskille { get; set; }
    public string Kjørejobbsekvens { get; set; }  //JOBB1,2,3. Fra 2020 har dette også underinndeling 1.1 og 1.2
    public DateTime GyldigPeriodeForISFFraDato { get; set; }
    public DateTime GyldigPeriodeForISFTilDato { get; set; }
    public string Inndatatype { get; set; }  //EPISODER, JOURNALER, FORLOP, FORLOPSSEGMENTER
    public long FørsteLedigeDRGBeregningResultatId { get; set; }
    public bool LagreDRGGrupperingStreng { get; set; }
    /// <summary>
    /// Parameter for bestemmelse om hvilke prosedyrer (i tillegg til avlastingsprosedyrene) som skal kvalifisere for verditallet for å få oppholdsklasse 1 i oppholdsgrupperingen, avdrag på basis av utdato
    /// ‘Ja’: Prosedyrer for utvalgte grupper av spesialisthelsetjenestetiltak og øvrige medisinske tiltak
    /// ‘Nei’: Avlastnings-/eller hvilefriprosedyrer
    /// </summary>
    public bool OppholdsgrupperingMedUtvalgteProsedyrer { get; set; }
    public decimal RituellOmskjæring_Poengfradrag { get; set; }
    public string DefinisjonsdataForSTG { get; set; } 
    public string DefinisjonsdataForDRG { get; set; } 
    public decimal SærskiltAmbulantKonsultasjon_Poengtillegg { get; set; }
    public decimal? PalliativBehandling_Poengtillegg { get; set; }
    public decimal? TverrfagligeHelsetilbud_Poengtillegg { get; set; }
    public string? DefinisjonsdataForTFG { get; set; }
    public string? EOCDefinisjonsdataForTjenesteforløp { get; set; }
    public decimal? SærskiltAmbulantKonsultasjon_PoengtilleggPHVTSB { get; set; }
    public decimal? Egenandel_Poengtillegg { get; set; }
    public bool? InnsettUtDatoTid { get; set; }
    public DateTime? NyUtDatoTid { get; set; }
    public DateTime? NyInnDatoTid { get; set; }

    public Parametere()
    {
        // Tom konstruktør for Parametere-klassen
    }

    public Parametere(string[] parametere)
    {
        var cultureInfo = CultureInfo.GetCultureInfo("nb-NO");

        // GetVerdi throws InvalidOperationException when no line contains the name, so every
        // required parameter must be present.
        RegelsettDato = DateTime.ParseExact(GetVerdi(parametere, "RegelsettDato"), DateFormatCommon, cultureInfo);
        TidsgrenseForEpisoderITimer = Convert.ToInt32(GetVerdi(parametere, "TidsgrenseForEpisoderITimer"));
        OrganisatoriskNivå = GetVerdi(parametere, "OrganisatoriskNivå");
        DRGKomponentProduktversjon = GetVerdi(parametere, "DRGKomponentProduktversjon");
        TrimpunktGrense = Convert.ToInt32(GetVerdi(parametere, "TrimpunktGrense"));
        DøgnskilleTerskelMinimum = Convert.ToInt32(GetVerdi(parametere, "DøgnskilleTerskelMinimum"));
        DøgnskilleTerskelMaksimum = Convert.ToInt32(GetVerdi(parametere, "DøgnskilleTerskelMaksimum"));
        // nb-NO expects a comma as decimal separator, e.g. 0,5 parses as 0.5.
        PoengPerDøgnskille = decimal.Parse(GetVerdi(parametere, "PoengPerDøgnskille"), cultureInfo);
        Kjørejobbsekvens = GetVerdi(parametere, "Kjørejobbsekvens");
        Inndatatype = GetVerdi(parametere, "Inndatatype");
        GyldigPeriodeForISFFraDato = DateTime.ParseExact(GetVerdi(parametere, "GyldigPeriodeForISFFraDato"), DateFormatCommon, cultureInfo);
        GyldigPeriodeForISFTilDato = DateTime.ParseExact(GetVerdi(parametere, "GyldigPeriodeForISFTilDato"), DateFormatCommon, cultureInfo);
        // The value is uppercased before comparison, so Ja, ja and JA all give true and any other
        // text gives false.
        LagreDRGGrupperingStreng = GetVerdi(parametere, "LagreDRGGrupperingStreng").ToUpper().Equals("JA");
        OppholdsgrupperingMedUtvalgteProsedyrer = GetVerdi(parametere, "OppholdsgrupperingMedUtvalgteProsedyrer").ToUpper().Equals("JA");
        RituellOmskjæring_Poengfradrag = decimal.Parse(GetVerdi(parametere, "RituellOmskjæring_Poengfradrag"), cultureInfo);
        DefinisjonsdataForSTG = GetVerdi(parametere, "DefinisjonsdataForSTG");
        DefinisjonsdataForDRG = GetVerdi(parametere, "DefinisjonsdataForDRG");
        // The line for this name must come before the one for
        // SærskiltAmbulantKonsultasjon_PoengtilleggPHVTSB. The shorter name is contained in the
        // longer one, so the substring lookup would otherwise pick the PHVTSB line.
        SærskiltAmbulantKonsultasjon_Poengtillegg = decimal.Parse(GetVerdi(parametere, "SærskiltAmbulantKonsultasjon_Poengtillegg"), cultureInfo);
        // A missing line passes null to TryParse, which then fails, and unparsable text also
        // fails. Either way the property becomes null instead of an exception being thrown.
        // NumberStyles.Any also admits signs, currency symbols and exponents.
        PalliativBehandling_Poengtillegg = decimal.TryParse(GetNullableVerdi(parametere, "PalliativBehandling_Poengtillegg"), NumberStyles.Any, cultureInfo, out var result1) ? result1 : null;
        TverrfagligeHelsetilbud_Poengtillegg = decimal.TryParse(GetNullableVerdi(parametere, "TverrfagligeHelsetilbud_Poengtillegg"), NumberStyles.Any, cultureInfo, out var result2) ? result2 : null;
        DefinisjonsdataForTFG = GetNullableVerdi(parametere, "DefinisjonsdataForTFG");
        EOCDefinisjonsdataForTjenesteforløp = GetNullableVerdi(parametere, "EOCDefinisjonsdataForTjenesteforløp");
        SærskiltAmbulantKonsultasjon_PoengtilleggPHVTSB = decimal.TryParse(GetNullableVerdi(parametere, "SærskiltAmbulantKonsultasjon_PoengtilleggPHVTSB"), NumberStyles.Any, cultureInfo, out var result3) ? result3 : null;
        Egenandel_Poengtillegg = decimal.TryParse(GetNullableVerdi(parametere, "Egenandel_Poengtillegg"), NumberStyles.Any, cultureInfo, out var result4) ? result4 : null;
        // A missing line is treated as empty text, which gives false, so this nullable flag is
        // always true or false after the constructor.
        InnsettUtDatoTid = (GetNullableVerdi(parametere, "InnsettUtDatoTid") ?? string.Empty).ToUpper().Equals("JA");
        NyUtDatoTid = GetNullableDateTimeSupportingMultipleDateTimeFormats(parametere, "NyUtDatoTid");
        NyInnDatoTid = GetNullableDateTimeSupportingMultipleDateTimeFormats(parametere, "NyInnDatoTid");
    }

    /// <summary>
    /// Tries the formats with the invariant culture, from milliseconds down to date only. For
    /// example, a value with hours and minutes but no seconds matches the third format. A missing
    /// line, or text matching none of the formats, gives null.
    /// </summary>
    private static DateTime? GetNullableDateTimeSupportingMultipleDateTimeFormats(string[] parametere, string paramName)
    {
        string[] dateTimeFormats = new[] { "dd.MM.yyyy HH:mm:ss.fff", "dd.MM.yyyy HH:mm:ss", "dd.MM.yyyy HH:mm", DateFormatCommon };
        return DateTime.TryParseExact(GetNullableVerdi(parametere, paramName), dateTimeFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out var result) ? result : null;
    }

    /// <summary>
    /// Contains tests the whole line, so the first line holding the name anywhere wins. First
    /// throws when no line matches. Split(';').Last() gives the text after the final semicolon,
    /// e.g. "TrimpunktGrense;5" gives "5", or the whole line when it has no semicolon.
    /// </summary>
    private static string GetVerdi(IEnumerable<string> parametere, string parameternavn) => parametere.First(p => p.Contains(parameternavn)).Split(';').Last();

    /// <summary>
    /// Same lookup as GetVerdi, but returns null instead of throwing when no line contains the
    /// name.
    /// </summary>
    private static string? GetNullableVerdi(IEnumerable<string> parametere, string parameternavn) => parametere.FirstOrDefault(p => p.Contains(parameternavn))?.Split(';').Last();
}

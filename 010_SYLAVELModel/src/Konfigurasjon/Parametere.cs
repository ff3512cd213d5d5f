/*
 * Turns the parameter file's lines into typed settings. Each setting is found by searching for the
 * first line that contains its name anywhere, and the setting's value is that line's last
 * semicolon field. Required settings go through GetVerdi and throw when no line matches or the
 * text cannot be converted. Optional settings go through GetNullableVerdi and end up null when the
 * line is missing or, for decimals, when the text does not parse.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;

namespace SYLAVEL.Model.Konfigurasjon
{
    public class Parametere
    {
        public long Id { get; set; }
        public DateTime RegelsettDato { get; set; }
        public int TidsgrenseForEpisoderITimer { get; set; }
        public string OrganisatoriskNivå { get; set; }
        public string DRGKomponentProduktversjon { get; set; } 
        public int TrimpunktGrense { get; set; }
        public int DøgnskilleTerskelMinimum { get; set; }
        public int DøgnskilleTerskelMaksimum { get; set; }
        public decimal PoengPerDøgnskille { get; set; }
        public string Kjørejobbsekvens { get; set; }
        public DateTime GyldigPeriodeForISFFraDato { get; set; }
        public DateTime GyldigPeriodeForISFTilDato { get; set; }
        public string Inndatatype { get; set; }
        public long FørsteLedigeDRGBeregningResultatId { get; set; }
        public bool LagreDRGGrupperingStreng { get; set; }
        public bool OppholdsgrupperingMedUtvalgteProsedyrer { get; set; }
        public decimal RituellOmskjæring_Poengfradrag { get; set; }
        public string DefinisjonsdataForSTG { get; set; }
        public string DefinisjonsdataForDRG { get; set; }
        public decimal SærskiltAmbulantKonsultasjon_Poengtillegg { get; set; }
        public decimal? PalliativBehandling_Poengtillegg { get; set; }
        public decimal? TverrfagligeHelsetilbud_Poengtillegg { get; set; }
        public string DefinisjonsdataForTFG { get; set; }
        public string EOCDefinisjonsdataForTjenesteforløp { get; set; }
        public decimal? SærskiltAmbulantKonsultasjon_PoengtilleggPHVTSB { get; set; }
        public decimal? Egenandel_Poengtillegg { get; set; }

        public Parametere() {}
        public Parametere(string[] parametere)
        {
            // Dates must be exactly dd.MM.yyyy, read with the current culture.
            RegelsettDato = DateTime.ParseExact(GetVerdi(parametere, "RegelsettDato"), "dd.MM.yyyy", null);
            TidsgrenseForEpisoderITimer = Convert.ToInt32(GetVerdi(parametere, "TidsgrenseForEpisoderITimer"));
            OrganisatoriskNivå = GetVerdi(parametere, "OrganisatoriskNivå");
            DRGKomponentProduktversjon = GetVerdi(parametere, "DRGKomponentProduktversjon");
            
            TrimpunktGrense = Convert.ToInt32(GetVerdi(parametere, "TrimpunktGrense"));
            DøgnskilleTerskelMinimum = Convert.ToInt32(GetVerdi(parametere, "DøgnskilleTerskelMinimum"));
            DøgnskilleTerskelMaksimum = Convert.ToInt32(GetVerdi(parametere, "DøgnskilleTerskelMaksimum"));
            // Convert.ToDecimal follows the current culture's decimal separator, so under a comma
            // culture "0,25" parses as a quarter point.
            PoengPerDøgnskille = Convert.ToDecimal(GetVerdi(parametere, "PoengPerDøgnskille"));
            Kjørejobbsekvens = GetVerdi(parametere, "Kjørejobbsekvens");
            Inndatatype = GetVerdi(parametere, "Inndatatype");
            GyldigPeriodeForISFFraDato = DateTime.ParseExact(GetVerdi(parametere, "GyldigPeriodeForISFFraDato"), "dd.MM.yyyy", null);
            GyldigPeriodeForISFTilDato = DateTime.ParseExact(GetVerdi(parametere, "GyldigPeriodeForISFTilDato"), "dd.MM.yyyy", null);
            // Only "ja" in any letter case gives true. Any other text, including an empty value,
            // gives false.
            LagreDRGGrupperingStreng =  GetVerdi(parametere, "LagreDRGGrupperingStreng").ToUpper().Equals("JA");
            OppholdsgrupperingMedUtvalgteProsedyrer = GetVerdi(parametere, "OppholdsgrupperingMedUtvalgteProsedyrer").ToUpper().Equals("JA");
            RituellOmskjæring_Poengfradrag = Convert.ToDecimal(GetVerdi(parametere, "RituellOmskjæring_Poengfradrag"));
            DefinisjonsdataForSTG = GetVerdi(parametere, "DefinisjonsdataForSTG");
            DefinisjonsdataForDRG = GetVerdi(parametere, "DefinisjonsdataForDRG");
            SærskiltAmbulantKonsultasjon_Poengtillegg = Convert.ToDecimal(GetVerdi(parametere, "SærskiltAmbulantKonsultasjon_Poengtillegg"));
            // A missing line passes null to TryParse, which fails, and so does empty or
            // non-numeric text. Both give null rather than 0, so "not set" stays different from
            // zero.
            PalliativBehandling_Poengtillegg = decimal.TryParse(GetNullableVerdi(parametere, "PalliativBehandling_Poengtillegg"), out decimal palliativBehandling_Poengtillegg) ? palliativBehandling_Poengtillegg : (decimal?) null;
            TverrfagligeHelsetilbud_Poengtillegg = decimal.TryParse(GetNullableVerdi(parametere, "TverrfagligeHelsetilbud_Poengtillegg"), out decimal tverrfagligeHelsetilbud_Poengtillegg) ? tverrfagligeHelsetilbud_Poengtillegg : (decimal?)null;
            // These text settings stay null when their line is absent.
            DefinisjonsdataForTFG=GetNullableVerdi(parametere, "DefinisjonsdataForTFG");
            EOCDefinisjonsdataForTjenesteforløp = GetNullableVerdi(parametere, "EOCDefinisjonsdataForTjenesteforløp");
            SærskiltAmbulantKonsultasjon_PoengtilleggPHVTSB = decimal.TryParse(GetNullableVerdi(parametere, "SærskiltAmbulantKonsultasjon_PoengtilleggPHVTSB"), out decimal sak_poengtillegg) ? sak_poengtillegg : (decimal?) null;
            Egenandel_Poengtillegg = decimal.TryParse(GetNullableVerdi(parametere, "Egenandel_Poengtillegg"), out decimal egenandel) ? egenandel : (decimal?) null;
        }

        /// <summary>
        /// Throws InvalidOperationException when no line contains the name. The first matching line
        /// wins, so a name that is part of a longer one, as
        /// SærskiltAmbulantKonsultasjon_Poengtillegg is part of its PHVTSB variant, resolves to
        /// whichever line comes first. Example: "TrimpunktGrense;tekst;5" yields "5".
        /// </summary>
        private string GetVerdi(IEnumerable<string> parametere, string parameternavn)
        {
            return parametere.First(p => p.Contains(parameternavn)).Split(';').Last();
        }

        /// <summary>
        /// Same search as GetVerdi, but it returns null instead of throwing when no line matches.
        /// </summary>
        private string GetNullableVerdi(IEnumerable<string> parametere, string parameternavn)
        {
            return parametere.FirstOrDefault(p => p.Contains(parameternavn))?.Split(';').Last();
        }
    }
}

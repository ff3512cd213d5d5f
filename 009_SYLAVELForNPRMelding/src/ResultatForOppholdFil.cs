/*
 * Holds one constructed stay as a row for the stay result file. It covers identity and counts, in
 * and out times, grouping inputs, validity flags, length-of-stay figures, point values with their
 * additions and deductions, and the stay's DRG codes. Every property is a plain value set by the
 * caller. SomCsv writes them as one semicolon-separated line whose column order is fixed there and
 * differs in places from the declaration order.
 */
using System;

namespace SYLAVEL.ForNPRMelding
{
    public class ResultatForOppholdFil
    {
        public long OppholdId { get; set; }
        public string Pasientnummer { get; set; }
        public int AntallAvdelingsopphold { get; set; }
        public int AntallKontakter { get; set; }

        /// <summary>
        /// This property is not nullable, so an unset value is DateTime.MinValue and is still
        /// written as a date. UtDatoTid instead gives an empty column when null.
        /// </summary>
        public DateTime InnDatoTid { get; set; }
        public DateTime? UtDatoTid { get; set; }

        /// <summary>
        /// Nullable grouping and length-of-stay values give empty columns when null. Non-nullable
        /// numbers such as Omsorgsnivå and Debitor always print, as 0 if never set.
        /// </summary>
        public int? DRGGrupperingAlder { get; set; }
        public string DRGGrupperingAvslutningsmåte { get; set; }
        public int? DRGGrupperingVarighet { get; set; }

        public string ErLaboratorietjeneste { get; set; }
        
        public string ErPHVEllerTSB { get; set; }
        
        public string ErSærfinansiert { get; set; }
        
        public string ErUnntaksbehandlet { get; set; }

        public string ErUtførtAvISFGodkjentAvdeling { get; set; }

        public DateTime? FørsteUtskrivningsklartidspunkt { get; set; }
        
        public string Kommunenummer { get; set; }
        
        public int? LOSDøgnskillerForPoengberegning { get; set; }

        public decimal? LOS24TimersperioderForPoengberegning { get; set; }

        public int Omsorgsnivå { get; set; }
        
        public int? TilSted { get; set; }

        public string FørsteTellendeEpisode { get; set; }
        
        public string SisteTellendeEpisode { get; set; }
        
        public string Hovedepisode { get; set; }
        
        public string RapporteringsEnhet { get; set; }

        public int Debitor { get; set; }

        /// <summary>
        /// Point values are decimals printed with the current culture, so the decimal separator
        /// depends on the locale. None of them is derived from the others in this class.
        /// </summary>
        public decimal ISFPoeng { get; set; }

        public decimal Poengsum { get; set; }

        public decimal DRGBasispoeng { get; set; }

        
        /// <summary>
        /// Ten additions followed by three deductions, written in this same order as columns 31 to
        /// 43.
        /// </summary>
        public decimal PoengtilleggRehabiliteringPrimærVanlig { get; set; }
        public decimal PoengtilleggRehabiliteringPrimærKompleks { get; set; }
        public decimal PoengtilleggRehabiliteringSekundær { get; set; }
        public decimal PoengtilleggLangLiggetid { get; set; }
        public decimal PoengtilleggOrgandonasjon { get; set; }
        public decimal PoengtilleggPalliativBehandling { get; set; }
        public decimal PoengtilleggGrupperettetPasientopplæring { get; set; }
        public decimal PoengtilleggMultipleLegekonsultasjoner { get; set; }
        public decimal PoengtilleggBrannskadebehandlingHaukeland { get; set; }
        public decimal PoengtilleggMedikamentellKreftbehandling { get; set; }
        public decimal PoengfradragRituellOmskjæring { get; set; }
        public decimal PoengfradragAssistertInseminasjon { get; set; }
        public decimal PoengfradragSteriliseringSomHovedtilstand { get; set; }

        /// <summary>
        /// Written last in the file, right after ErUtførtAvISFGodkjentAvdeling, which appears as
        /// column 44 rather than beside the other Er* flags near the start.
        /// </summary>
        public string ErGyldigBostedForISF { get; set; }
        public string ErGyldigHelsepersonOgDRGForISF { get; set; }
        public string ErGyldigEnhetOgDRGForISF { get; set; }
        public string ErGyldigOppholdsavslutningForISF { get; set; }
        public string ErGyldigFinansieringsmåteForISF { get; set; }
        public string ErGyldigTjenesteområdeForISF { get; set; }
        public string ErGyldigTjenesteinnholdForISF { get; set; }
        public string ErTellendeISFOpphold { get; set; }

        /// <summary>
        /// Declared last but written as columns 25 to 27, between Debitor and ISFPoeng.
        /// </summary>
        public string OppholdDRGKode { get; set; }
        public string OppholdDRGNavn { get; set; }

        public int OppholdHDGKode { get; set; }

        /// <summary>
        /// Produces 52 columns joined by semicolons, with no header, quoting or line ending. A new
        /// column must be placed here explicitly, because declaration order does not decide the
        /// layout. For example, LOS24TimersperioderForPoengberegning is written before
        /// LOSDøgnskillerForPoengberegning although it is declared after it.
        /// </summary>
        public string SomCsv()
        {
            return OppholdId + ";" +
                   Pasientnummer + ";" +
                   AntallAvdelingsopphold + ";" +
                   AntallKontakter + ";" +
                   InnDatoTid + ";" +
                   UtDatoTid + ";" +
                   DRGGrupperingAlder + ";" +
                   DRGGrupperingAvslutningsmåte + ";" +
                   DRGGrupperingVarighet + ";" +
                   ErLaboratorietjeneste + ";" +
                   ErPHVEllerTSB + ";" +
                   ErSærfinansiert + ";" +
                   ErUnntaksbehandlet + ";" +
                   FørsteUtskrivningsklartidspunkt + ";" +
                   Kommunenummer + ";" +
                   LOS24TimersperioderForPoengberegning + ";"
                   + LOSDøgnskillerForPoengberegning + ";" +
                   Omsorgsnivå + ";" +
                   TilSted + ";" +
                   FørsteTellendeEpisode + ";" +
                   SisteTellendeEpisode + ";" +
                   Hovedepisode + ";" +
                   RapporteringsEnhet + ";" +
                   Debitor + ";" +
                   OppholdDRGKode + ";" +
                   OppholdDRGNavn + ";" +
                   OppholdHDGKode + ";" + 
                   ISFPoeng + ";" +
                   Poengsum + ";" +
                   DRGBasispoeng + ";" +
                   PoengtilleggRehabiliteringPrimærVanlig + ";" +
                   PoengtilleggRehabiliteringPrimærKompleks + ";" +
                   PoengtilleggRehabiliteringSekundær + ";" +
                   PoengtilleggLangLiggetid + ";" +
                   PoengtilleggOrgandonasjon + ";" +
                   PoengtilleggPalliativBehandling + ";" +
                   PoengtilleggGrupperettetPasientopplæring + ";" +
                   PoengtilleggMultipleLegekonsultasjoner + ";" +
                   PoengtilleggBrannskadebehandlingHaukeland + ";" +
                   PoengtilleggMedikamentellKreftbehandling + ";" +
                   PoengfradragRituellOmskjæring + ";" +
                   PoengfradragAssistertInseminasjon + ";" +
                   PoengfradragSteriliseringSomHovedtilstand + ";" +
                   ErUtførtAvISFGodkjentAvdeling + ";" +
                   ErGyldigBostedForISF + ";" +
                   ErGyldigHelsepersonOgDRGForISF + ";" +
                   ErGyldigEnhetOgDRGForISF + ";" +
                   ErGyldigOppholdsavslutningForISF + ";" +
                   ErGyldigFinansieringsmåteForISF + ";" +
                   ErGyldigTjenesteområdeForISF + ";" +
                   ErGyldigTjenesteinnholdForISF + ";" +
                   ErTellendeISFOpphold;
        }
    }
}

/*
 * Collects shared values: numeric codes for Episode fields such as TilSted, UtTilstand and
 * Omsorgsnivå, DRG discharge letters, unit types, list lengths, contact activity codes, and names
 * of rule sets used in DRG grouping and stay building. Most are const, so their values are copied
 * into calling code at compile time; the discharge letters and code-system letters are static
 * fields instead, read at runtime and open to reassignment.
 */
namespace SYLAVEL.Model
{
    public static class Konstanter
    {
        // SYLAVEL.Model.Episode.TilSted:
        public const int TilStedVanligBosted = 1;

        public const int TilStedAnnenHelseinstitusjonInnenSpesialisthelsetjenestenUnntattDPS = 3;

        public const int TilStedUtlandet = 5;

        public const int TilStedAnnenSomatiskEnhetVedEgenHelseinstitusjon = 7;

        public const int TilStedAnnenPsykiatriskEnhetVedEgenHelseinstitusjon = 8;

        public const int TilStedPasienthotell = 10;

        /// <summary>
        /// 99 means the destination is given by the reported organisation number rather than by a
        /// place code.
        /// </summary>
        public const int TilStedAngittGjennomRapportertOrganisasjonsnummer = 99;

        // SYLAVEL.Model.Episode.UtTilstand:
        public const int UtTilstandSomLevende = 1;

        public const int UtTilstandSomDød = 2;

        public const int UtTilstandSuicid = 3;

        /// <summary>
        /// Text labels for the two input kinds, episode and stay.
        /// </summary>
        public const string InndatatypeEpisode = "Episode";
        public const string InndatatypeOpphold = "Opphold";

        // Episode.Omsorgsnivå:
        public const int OmsorgsnivåDøgnopphold = 1;
        public const int OmsorgsnivåDagbehandling = 2;
        public const int OmsorgsnivåPolikliniskKontakt = 3;
        /// <summary>
        /// 8 marks radiotherapy given to a patient admitted at the same institution.
        /// </summary>
        public const int OmsorgsnivåStråleterapiForInnlagte = 8;

        /// <summary>
        /// 600 seconds is ten minutes.
        /// </summary>
        public const int DatabaseWriteTimeoutISekunder = 600;

        public const int TidspunktForUtskrivningsklarPasient = 2;

        public const int TidspunktVarselTilKommunenOmUtskrivningsklarPasient = 3;

        // Helseperson.UtførendeHelsepersonell:
        public const int UtførendeHelsePersonLege = 1;

        /// <summary>
        /// A string, so compare it as text: "470" and 470 are not equal.
        /// </summary>
        public const string IkkeGrupperbarDRGKode = "470"; // SYLAVEL.Model.DRGBeregningResultat.DRG

        /// <summary>
        /// Letters for EpisodeResultat.DRGGrupperingAvslutningsmåte: H living, E dead, R
        /// transferred.
        /// </summary>
        public static string DRGAvslutningsmåteLevende = "H";
        public static string DRGAvslutningsmåteDød = "E";
        public static string DRGAvslutningsmåteVideresent = "R";

        /// <summary>
        /// Match the Enhet.Type codes documented on Enhet: 3 service unit, 7 department.
        /// </summary>
        public const int EnhetTjenesteenhetType = 3; // Se kodeverk/J0047_NPR_EN
        public const int EnhetAvdelingType = 7; // Se kodeverk/J0047_NPR_EN

        public const string DRGTjenestetypeAlle = "ALLE";

        /// <summary>
        /// Code-system letters: D for ICD, F for ATC.
        /// </summary>
        public static string KodeverktypeICD = "D";
        public static string KodeverktypeATC = "F";

        /// <summary>
        /// Lengths for the grouper input lists named in the trailing comments: 100 procedure codes,
        /// 60 diagnosis codes.
        /// </summary>
        public const int ProsedyrekodeListeLengde = 100; // SYLAVEL.Model.Episode.DRGGrupperingProsedyrekodeListe
        public const int DiagnosekodeListeLengde = 60; // SYLAVEL.Model.Episode.DRGGrupperingDiagnosekodeListe

        // SYLAVEL.Model.Episode.InnmåteHastegrad
        public const int HelfoFormidletOppholdVedFristbrudd = 70;
        public const int GodkjentFrittBehandlingsvalgFBV = 90;

        public const int TelemedisinskBehandling = 3;
        public const int TeleVideokonferanse = 8;
        public const int AnsvarligRolle = 1; // SYLAVEL.Model.Helseperson.Rolle

        /// <summary>
        /// Kontakt.Aktivitetstype codes for remote contact: 11 telemedicine, 13 telephone, 17
        /// video.
        /// </summary>
        public const int Telemedisin = 11; // SYLAVEL.Model.Kontakt.Aktivitetstype
        public const int Telefonkonsultasjon = 13; // SYLAVEL.Model.Kontakt.Aktivitetstype
        public const int Videokonsultasjon = 17; // SYLAVEL.Model.Kontakt.Aktivitetstype

        // SYLAVEL.Model.Kontakt.Aktivitetssted:
        public const int AktivitetsstedEgenHelseinstitusjon = 1;
        /// <summary>
        /// Together with 1, these mirror the Kontakt.Aktivitetssted list: 1 to 6, then 9, with no 7
        /// or 8.
        /// </summary>
        public const int AktivitetsstedEksternInstans = 2;
        public const int AktivitetsstedTelemedisinskHosLege = 3;
        public const int AktivitetsstedHjemme = 4;
        public const int AktivitetsstedHentetAvAmbulanse = 5;
        public const int AktivitetsstedTelemedisinskHosPasient = 6;
        public const int AktivitetssstedAnnetSted = 9;

        public const string LaboratorieundersøkelseKode = "Z017";

        /// <summary>
        /// The remaining strings are readable rule-set names used as identifiers, not codes; their
        /// exact text, including case, spaces and punctuation, is the value.
        /// </summary>
        public const string EksklusjonAvKoderFraInputstrengenForDRGgruppering = "Eksklusjon av koder fra inputstrengen for DRG-gruppering";
        public const string EksklusjonAvTilleggskoderFraFørsteKodeparIInputstrengenForDRGgruppering = "Eksklusjon av tilleggskoder fra første kodepar i inputstrengen for DRG-gruppering";
        public const string FlyttingAvKoderFraHovedtilstandTilAndreTilstanderIInputstrengenForDRGgruppering = "Flytting av koder fra Hovedtilstand til Andre tilstander i inputstrengen for DRG-gruppering";
        public const string DRGKoderSomDannerGrunnlagForSelvstendigeOppholdSammeDag = "DRGKoder som danner grunnlag for selvstendige Opphold samme dag";
        public const string HelsepersonellkoderSomDannerGrunnlagForSelvstendigeOppholdSammeDag = "Helsepersonellkoder som danner grunnlag for selvstendige Opphold samme dag";
        public const string HovedEpisodeDRGKoderForInklusjonAvAlleEpisodersProsedyrerVedDRGgruppering = "HovedEpisodeDRGKoder for inklusjon av alle Episoders prosedyrer ved DRG-gruppering";
        public const string ProsedyrekoderSomAlltidInkluderesVedDRGgruppering = "Prosedyrekoder som alltid inkluderes ved DRG-gruppering";
        public const string HovedtilstandskoderSomReflektererTjenesteinnholdUtenforISFgrunnlaget = "Hovedtilstandskoder som reflekterer tjenesteinnhold utenfor ISF-grunnlaget";
        public const string KoderSomReflektererSærskiltAmbulantKonsultasjon = "Koder som reflekterer særskilt ambulant konsultasjon";
        public const string DRGKoderForEpisoderSomAlltidSkalDanneOpphold = "DRGKoder for Episoder som alltid skal danne Opphold";
        public const string DRGKoderSomHindrerRekonstruksjonAvOpphold = "DRGKoder som hindrer rekonstruksjon av Opphold";
        public const string SpesielleTeamtjenestetilbud = "Spesielle teamtjenestetilbud";
        public const string NettbaserteTjenestetilbud = "Nettbaserte tjenestetilbud";
        public const string Legemiddelbehandling = "Legemiddelbehandling";
        /// <summary>
        /// Names the set of debitor codes that mark special funding; Episode.Debitor documents code
        /// 3 as partly funded outside ISF.
        /// </summary>
        public const string DebitorkoderSomIndikererSærfinansiering = "Debitorkoder som indikerer særfinansiering";

        public const string KoderSomReflektererSærskiltPalliativBehandling = "Koder som reflekterer særskilt palliativ behandling";
        public const string ProsedyrekoderSomReflektererRegistreringIMedisinskeKvalitetsregistre = "Prosedyrekoder som reflekterer registrering i medisinske kvalitetsregistre";
        public const string SpesialProsesseringAvPHVTSB = "Spesialprosessering av PHV/TSB";
        public const string Samarbeidsaktiviteter = "Samarbeidsaktiviteter";
        public const string Hjemmebasertdialyse = "Hjemmebasert dialyse";
        public const string DRGKoderSomKanUtløseOppsplittingAvOpphold = "DRGKoder som kan utløse oppsplitting av Opphold";
        public const string HovedtilstandSomKreverBiTilstand = "Hovedtilstand som krever bitilstand i DRG";
        public const string Lysbehandling = "Lysbehandling";
    }
}

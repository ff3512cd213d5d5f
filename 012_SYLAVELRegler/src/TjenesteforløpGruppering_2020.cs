/*
 * Runs DRG grouping with the "TFG" DRG component for each tjenesteforløp that has a grouping age
 * and duration, and stores the result and its TFG on the forløp. For each forløp, LagCaseData
 * builds the grouper input. Gruppering then calls TFGBeregning, numbers the result from the shared
 * FørsteLedigeDRGBeregningResultatId counter and resolves the TFG through the configuration. When
 * LagreDRGGrupperingStreng is set, LagInputString also builds a flat comma-separated input string,
 * and the result is written to file through a writer held for the whole loop. Any grouping or file
 * error is logged and rethrown, which ends the run for all later forløp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Logg;

namespace SYLAVEL.Regler
{
    public class TjenesteforløpGruppering_2020 : RegelBase, IRegelTjenesteForløpKonstruksjon
    {
        public Guid Id => new Guid("1AAAF78A-C20C-430B-B9B6-A9F6D3D4369E");

        public string Beskrivelse => "Regel for gruppering av Tjenesteforløp";

        public DateTime GyldigFraDato => new DateTime(2020, 1, 1);

        public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

        public TjenesteforløpGruppering_2020() : base() { }

        public TjenesteforløpGruppering_2020(int sekvensNummer) : base(sekvensNummer) { }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, List<Særtjeneste> særtjenester, List<Tjenesteforløp> tjenesteforløpListe, List<TjenesteforløpPasientKobling> totalListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // If no entry has the key "TFG", FirstOrDefault returns the default pair and its Value
            // is null, which the check below turns into an exception.
            var drgKomponent = DRGKomponent.DrgKomponenter.FirstOrDefault(x => x.Key == "TFG").Value;

            if (drgKomponent == null)
            {
                throw new Exception("Finner ikke DRG komponent for DRGberegning av Tjenesteforløp");
            }

            var tfgBeregning = new TFGBeregning(konfigurasjon, drgKomponent);

            // The using block disposes the writer once all forløp are done, and also when an
            // exception leaves the loop.
            using (var leverDRGBeregningResultater = new TjenesteforløpDRGBeregningFilaksess(konfigurasjon.Brukerkonfigurasjon.Parametere.LagreDRGGrupperingStreng))
            {
                foreach (Tjenesteforløp tjenesteforløp in tjenesteforløpListe)
                {
                    DRGBeregningResultat drgBeregningResultat;
                    // A forløp lacking either age or duration is skipped and keeps whatever
                    // DRGBeregningResultat it already had.
                    if (tjenesteforløp.TFGGrupperingAlder != null && tjenesteforløp.TFGGrupperingVarighet != null)
                    {
                        // The same constant "X" is passed here and to LagInputString, so the
                        // string written to file matches what was grouped.
                        var caseData = LagCaseData(tjenesteforløp.Pasient.KjønnKode,
                                                    tjenesteforløp.TFGGrupperingAlder,
                                                    "X",
                                                    tjenesteforløp.TFGGrupperingVarighet,
                                                    tjenesteforløp.TFGGrupperingDiagnosekodeListe,
                                                    tjenesteforløp.TFGGrupperingProsedyrekodeListe);

                        try
                        {
                            Gruppering(konfigurasjon, logger, tfgBeregning, tjenesteforløp, caseData, out drgBeregningResultat);
                        }
                        catch (Exception e)
                        {
                            logger.Error($"TFGBeregning feilet på tjenesteforløp for pasient: {tjenesteforløp.Pasient.Nr} - tjenesteforløp: {tjenesteforløp.Id}. " +
                                            $"CaseData: Age: {caseData.Age} - DischargeMode: {caseData.DischargeMode} - LengthOfStay: {caseData.LengthOfStay} - Sex: {caseData.Sex}", e);
                            // The exception is rethrown after logging. This also covers the TFG
                            // lookup failure, which Gruppering has already logged once.
                            throw;
                        }
                        
                        if (konfigurasjon.Brukerkonfigurasjon.Parametere.LagreDRGGrupperingStreng)
                        {
                            // Sex is parsed back from the case data string, which gives the same
                            // integer as Pasient.KjønnKode.
                            tjenesteforløp.Grupperingsstreng = LagInputString(Convert.ToInt32(caseData.Sex), tjenesteforløp.TFGGrupperingAlder, "X", tjenesteforløp.TFGGrupperingVarighet,
                                                                                    tjenesteforløp.TFGGrupperingDiagnosekodeListe, tjenesteforløp.TFGGrupperingProsedyrekodeListe);
                            drgBeregningResultat.Grupperingsstreng = tjenesteforløp.Grupperingsstreng;
                            try
                            {
                                leverDRGBeregningResultater.LagreDRGBeregningResultatTilFil(drgBeregningResultat);
                                // Once the result is written, its string, rule and return code are
                                // blanked on the copy kept in memory, while the forløp itself
                                // still holds Grupperingsstreng and Grupperingsregel. When file
                                // saving is off, these three fields stay filled.
                                drgBeregningResultat.Grupperingsstreng = string.Empty;
                                drgBeregningResultat.Grupperingsregel = string.Empty;
                                drgBeregningResultat.Returkode = string.Empty;
                            }
                            catch (Exception e)
                            {
                                var melding = $"Kunne ikke skrive DRGGrupperingStreng til fil for tjenesteforløp: {tjenesteforløp.Id} - Pasient: {tjenesteforløp.Pasient.Nr}";
                                logger.Error(melding, e);
                                throw;
                            }
                        }
                        tjenesteforløp.DRGBeregningResultat = drgBeregningResultat;
                    }
                }
            }
            logger.LogMemory("etter DRG beregning tjenesteforløp");

        }

        /// <summary>
        /// Calls the grouper and maps its output field by field. The Id uses pre-increment, so with
        /// the counter at 100 this result gets 101, and the counter is left at 101 for the next
        /// one.
        /// </summary>
        private static void Gruppering(Konfigurasjon konfigurasjon, ILogger logger, TFGBeregning tfgBeregning, Tjenesteforløp tjenesteforløp, 
                                            DRG.CaseData caseData, out DRGBeregningResultat drgBeregningResultat)
        {
            var drgGroupingResult = tfgBeregning.Beregn(caseData);

            drgBeregningResultat = new DRGBeregningResultat
            {
                Id = ++konfigurasjon.Brukerkonfigurasjon.Parametere.FørsteLedigeDRGBeregningResultatId,
                Grupperingsregel = drgGroupingResult.GroupingRule,
                Returkode = drgGroupingResult.Code,
                Hoveddiagnosekategori = drgGroupingResult.MajorDiagnosticCategory,
                CCNivå = drgGroupingResult.ComplicationAndComorbidityLevel,
                AndreGrupperingsegenskaper = drgGroupingResult.OtherFeatures,
                AntallDiagnoseegenskaper = drgGroupingResult.DiagnosisPropertyCount,
                AntallKomplikasjonsegenskaper = drgGroupingResult.ComplicationPropertyCount
            };

            tjenesteforløp.Grupperingsregel = drgGroupingResult.GroupingRule;
            // The grouper's Result must name a TFG known to the configuration. Otherwise the error
            // is logged and thrown, and the forløp is left without a TFG.
            var tfg = konfigurasjon.Brukerkonfigurasjon.FinnTFG(drgGroupingResult.Result);
            if (tfg != null)
            {
                tjenesteforløp.TFG = tfg;
                drgBeregningResultat.TFG = tfg;
            }
            else
            {
                var exception = new Exception("Feil TFG");
                logger.Error($"Feil TFG: {drgGroupingResult.Result} på Tjenesteforløp: {tjenesteforløp.Id}", exception);
                throw exception;
            }
        }

        /// <summary>
        /// Converts the nullable age and duration with ToString and copies the codes into the
        /// grouper's case data. Diagnosis pairs are numbered from 1 in list order, so three pairs
        /// get 1, 2 and 3. diagnosekoder must not be null, while a null prosedyrekoder just leaves
        /// ProcedureCodes empty.
        /// </summary>
        private static DRG.CaseData LagCaseData(int kjønnKode, int? tfgGrupperingAlder, string tfgGrupperingsAvslutningsmåte, int? tfgGrupperingsVarighet,
                                                    IEnumerable<DiagnosePar> diagnosekoder, IEnumerable<string> prosedyrekoder)
        {
            var caseData = new DRG.CaseData
            {
                Age = tfgGrupperingAlder.ToString(),
                LengthOfStay = tfgGrupperingsVarighet.ToString(),
                Sex = kjønnKode.ToString(),
                DischargeMode = tfgGrupperingsAvslutningsmåte,
            };

            var diagnosekodeSerialNo = 1;
            foreach (var diagnosekodepar in diagnosekoder)
            {
                caseData.DiagnoseCodes.Add(new DRG.Core.Types.DiagnosisPair(diagnosekodepar.Kode1, diagnosekodepar.Kode2, diagnosekodeSerialNo));
                diagnosekodeSerialNo++;
            }

            if (prosedyrekoder == null)
            {
                return caseData;
            }
            foreach (var prosedyre in prosedyrekoder)
            {
                caseData.ProcedureCodes.Add(prosedyre);
            }

            return caseData;
        }

        /// <summary>
        /// Builds seven comma-joined parts: sex, age, discharge mode, duration, an empty field, 60
        /// diagnosis fields and 100 procedure fields. Each pair contributes Kode1 and then Kode2,
        /// so 30 pairs fill the diagnosis block. With sex 1, age 45, duration 3, one pair A,B and
        /// no procedures, the string starts "1,45,X,3,,A,B" and is followed only by empty fields.
        /// </summary>
        private static string LagInputString(int kjønnKode, int? drgGrupperingsAlder, string drgGrupperingsAvslutningsmåte, int? drgGrupperingsVarighet,
                                                IEnumerable<DiagnosePar> diagnoseKoder, List<string> prosedyrekoder)
        {
            List<string> diagnoseKodeListe = new List<string>();
            foreach (var diagnosekodepar in diagnoseKoder)
            {
                diagnoseKodeListe.Add(diagnosekodepar.Kode1);
                diagnoseKodeListe.Add(diagnosekodepar.Kode2);
            }

            var diagnosekoder = LagKommaseparertStreng(diagnoseKodeListe, 60);
            var prosedyrekode = LagKommaseparertStreng(prosedyrekoder ?? new List<string>(), 100);

            var inputString = string.Join(",", kjønnKode, drgGrupperingsAlder, drgGrupperingsAvslutningsmåte, drgGrupperingsVarighet, string.Empty, diagnosekoder, prosedyrekode);

            return inputString;
        }

        /// <summary>
        /// Pads or truncates to exactly lengde fields; e.g. 2 codes with lengde 3 give "A,B,". Pads
        /// a copy, leaving the caller's list as it was, and a null list throws.
        /// </summary>
        private static string LagKommaseparertStreng(List<string> kodeverdier, int lengde)
        {
            List<string> tomeStrenger = new List<string>();

            // The loop runs zero times when the list already has lengde or more codes, and Take
            // then cuts off the extra codes.
            for (int i = kodeverdier.Count; i < lengde; i++)
            {
                tomeStrenger.Add("");
            }

            kodeverdier = kodeverdier.Concat(tomeStrenger).ToList();
            var streng = string.Join(",", kodeverdier.Take(lengde));
            return streng;
        }
    }
}

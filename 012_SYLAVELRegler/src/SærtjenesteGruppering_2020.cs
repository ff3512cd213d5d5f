/*
 * Groups each special service linked to an episode into an STG, using the DRG component registered
 * as "STG". Utfør builds one STGBeregning and indexes the linked episodes. Inside one file access
 * object it builds a CaseData per linked service from patient sex, grouping age, condition code
 * pairs and procedure codes. Each result becomes a DRGBeregningResultat with an id from a
 * configuration counter, and the grouped STG code goes back on the service. A grouping failure or
 * an unconfigured STG code is logged and thrown, ending the run. With LagreDRGGrupperingStreng on,
 * a grouping string is built and the result saved to file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRG;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Logg;
using DRG.Core.Types;

namespace SYLAVEL.Regler
{
    public class SærtjenesteGruppering_2020 : RegelBase, IRegelSærtjeneste
    {
        public SærtjenesteGruppering_2020() : base() { }
        public SærtjenesteGruppering_2020(int sekvensnummer) : base(sekvensnummer) { }

        #region IRegel Members

        public Guid Id
        {
            get
            {
                return new Guid("DE76DA71-FCD5-4A64-A5FC-2A55E548DF21");
            }
        }

        public string Beskrivelse
        {
            get
            {
                return "Regel for Særtjenestegruppering";
            }

        }


        public DateTime GyldigFraDato
        {
            get
            {
                return new DateTime(2020, 1, 1);
            }
        }

        public DateTime GyldigTilDato
        {
            // Valgt en dato lengst frem i tid.

            get
            {
                return new DateTime(2099, 12, 31);
            }
        }

        #endregion IRegel Members

        #region IRegelSærtjeneste Members

        public void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenester, List<Opphold> opphold, Konfigurasjon konfigurasjon, ILogger logger)
        {

            // DrgKomponenter holds key/value pairs. With no "STG" key, FirstOrDefault returns a
            // default pair whose Value is null, and the check below turns that into an exception.
            DRGKomponent stgDRGKomponent = DRGKomponent.DrgKomponenter.FirstOrDefault(x => x.Key == "STG").Value;

            if (stgDRGKomponent == null)
            {
                throw new Exception("Finner ikke DRG komponent for DRGgruppering av særtjenester");
            }

            // One STGBeregning serves every service in this run.
            STGBeregning stgBeregning = new STGBeregning(konfigurasjon, stgDRGKomponent);

            // Only episodes with service links are indexed, and duplicate episode Ids make
            // ToDictionary throw.
            Dictionary<long, Episode> episodeDict = episoder.Where(x => x.EpisodeSærtjenesteKoblinger != null).ToDictionary(x => x.Id, x => x);

            Dictionary<long, SærtjenesteEpisodeHolder> episodeKoblingDict = SærtjenesteEpisodeHolder.LageKoblingsDictionary(episodeDict);

            // The file access object is disposed when the loop ends, including when an exception
            // leaves it. It receives the same flag that later decides whether results are written.
            using (SærtjenesteDRGBeregningFilaksess saktjenesteDRGBeregningFilaksess = new SærtjenesteDRGBeregningFilaksess(konfigurasjon.Brukerkonfigurasjon.Parametere.LagreDRGGrupperingStreng))
            {
                foreach (Særtjeneste særtjeneste in særtjenester)
                {
                    SærtjenesteEpisodeHolder koblingsHolder;
                    // Services with no episode link are skipped and keep their existing
                    // DRGBeregningResultat and STG code.
                    if (episodeKoblingDict.TryGetValue(særtjeneste.Id, out koblingsHolder))
                    {
                        Episode episodeForKobling = episodeDict[koblingsHolder.EpisodeId];

                        if (episodeForKobling == null)
                            continue;

                        // Age is an empty string when the episode has no Resultat, and the
                        // procedure codes are the service's own list.
                        CaseData caseData = new CaseData()
                        {
                            Sex = særtjeneste.Pasient.KjønnKode.ToString(),
                            Age = episodeForKobling.Resultat != null ? episodeForKobling.Resultat.DRGGrupperingAlder.ToString() : "",
                            LengthOfStay = "1",                                                                         // Ensurer at denne vert å parsere
                            DischargeMode = "X",                                                                        // Det spiller ingen rolle - det som endrer STG er diagnose og prosedyre - ikke discharge mode
                            DiagnoseCodes = new List<DiagnosisPair>(),
                            ProcedureCodes = særtjeneste.Prosedyrekoder
                        };

                        int prosedyrePregNumber = 1;    // Starter på 1. var count=0 - feiler med første variabel....prefiks alltid "1," til alle koder i kaldet

                        //Append diagnosekoder som må ha et løpenumer i DRGgrupperingsstrengen
                        foreach (Kodepar kodepar in særtjeneste.TilstandsKoder)
                        {
                            // Example: three condition code pairs get the numbers 1, 2 and 3 in
                            // list order.
                            DiagnosisPair tilstand = new DiagnosisPair(kodepar.D, kodepar.M, prosedyrePregNumber);
                            caseData.DiagnoseCodes.Add(tilstand);
                            prosedyrePregNumber++;
                        }

                        // Both are declared before the try so they can be used after it. Because
                        // the catch always rethrows, both are assigned past that point.
                        DRGBeregningResultat drgBeregningResultat;
                        DrgGroupingResult drgGruppingResult;

                        //Kaller STG-beregningen med caseData
                        try
                        {
                            drgGruppingResult = stgBeregning.Beregn(caseData);

                            // The pre-increment advances a counter held in the configuration: with
                            // FørsteLedigeDRGBeregningResultatId at 100, this result gets 101 and
                            // the counter stays at 101 for the next service.
                            drgBeregningResultat = new DRGBeregningResultat()
                            {
                                Id = ++konfigurasjon.Brukerkonfigurasjon.Parametere.FørsteLedigeDRGBeregningResultatId,
                                Grupperingsregel = drgGruppingResult.GroupingRule,
                                Returkode = drgGruppingResult.Code,
                                Hoveddiagnosekategori = drgGruppingResult.MajorDiagnosticCategory,
                                CCNivå = drgGruppingResult.ComplicationAndComorbidityLevel,
                                AndreGrupperingsegenskaper = drgGruppingResult.OtherFeatures,
                                AntallDiagnoseegenskaper = drgGruppingResult.DiagnosisPropertyCount,
                                AntallKomplikasjonsegenskaper = drgGruppingResult.ComplicationPropertyCount,
                            };

                            særtjeneste.Grupperingsregel = drgGruppingResult.GroupingRule;
                            // The grouped code is written into the service's current STG object
                            // before the configured STG is looked up below.
                            særtjeneste.STG.STGKode = drgGruppingResult.Result;
                        }
                        catch (Exception e)
                        {
                            logger.Error($"DRGGruppering av særtjeneste feilet på pasient: {særtjeneste.Pasient.Nr} - særtjeneste: {særtjeneste.Id}. CaseData: Age: {caseData.Age} - DischargeMode: {caseData.DischargeMode} - LengthOfStay: {caseData.LengthOfStay} - Sex: {caseData.Sex}", e);
                            // throw; rethrows the original exception, so one failing service stops
                            // the rule for all later services.
                            throw;
                        }

                        // An STG code missing from the configuration is logged and thrown instead
                        // of leaving the result without an STG.
                        STG stg = konfigurasjon.Brukerkonfigurasjon.FinnSTG(drgGruppingResult.Result);

                        if (stg != null)
                        {
                            drgBeregningResultat.STG = stg;
                        }
                        else
                        {
                            Exception ex = new Exception("Feil STG");
                            logger.Error($"Feil STG: {drgGruppingResult.Result} på særtjeneste: {særtjeneste.Id}", ex);
                            throw ex;
                        }

                        if (konfigurasjon.Brukerkonfigurasjon.Parametere.LagreDRGGrupperingStreng)
                        {

                            // The fields are joined in this order: sex, age, discharge mode,
                            // length of stay, an empty field, the diagnosis codes, then the
                            // procedure codes. With the fixed values the string starts like
                            // "<sex>,<age>,X,1,," followed by the codes.
                            string drgGrupperingStreng = string.Join(",",
                                caseData.Sex,
                                caseData.Age,
                                caseData.DischargeMode,
                                caseData.LengthOfStay,
                                string.Empty,
                                SærtjenesteUtil.LagKommaseparertStrengMedDiagnosekoder(særtjeneste.TilstandsKoder, 60),
                                SærtjenesteUtil.LagKommaseparertStrengMedProsedyrekoder(caseData.ProcedureCodes.ToList(), 100));

                            // The same string is set on both the service and the result before the
                            // result is saved.
                            særtjeneste.Grupperingsstreng = drgGrupperingStreng;
                            drgBeregningResultat.Grupperingsstreng = drgGrupperingStreng;

                            try
                            {
                                // After a successful save, the string, grouping rule and return
                                // code are blanked on the result, while the service keeps its
                                // Grupperingsstreng and Grupperingsregel. A failed save is logged
                                // and rethrown.
                                saktjenesteDRGBeregningFilaksess.LagreDRGBeregningResultatTilFil(drgBeregningResultat);
                                drgBeregningResultat.Grupperingsstreng = string.Empty;
                                drgBeregningResultat.Grupperingsregel = string.Empty;
                                drgBeregningResultat.Returkode = string.Empty;
                            }
                            catch (Exception e)
                            {
                                string feilmelding = $"Kunne ikke skrive DRGGrupperingStreng til fil for særtjeneste: {særtjeneste.Id} - Pasient: {særtjeneste.Pasient.Nr}";
                                logger.Error(feilmelding, e);
                                throw;
                            }
                        }

                        //Sett bergningsresultat til særtjenesten
                        særtjeneste.DRGBeregningResultat = drgBeregningResultat;
                    }
                }
            }
            // This runs once, after the file access object is disposed, and then the episode
            // dictionary is emptied.
            logger.LogMemory("etter DRG beregning særtjeneste");
            episodeDict.Clear();
        }

        #endregion IRegelSærtjeneste Members

 

}
}

/*
 * Runs the DRG grouper's STG component on each særtjeneste linked to an HResept record and stores
 * the resulting STG code, grouping rule and a DRGBeregningResultat on the særtjeneste. It reads
 * the Prosedyrekoder and TilstandsKoder that the prosedyre and tilstand rules build, and the STG
 * object that the creation rule attaches. A failure in grouping, STG lookup or the file write is
 * logged and rethrown, which stops the whole run. When LagreDRGGrupperingStreng is set, each
 * result is also written through HReseptDRGBeregningFilaksess, which is disposed after the loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRG;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
	public class SærtjenesteHReseptOppgjørsdataGruppering_2020 : RegelBase, IRegelSærtjenesteHReseptOppgjørsdata
    {
		public Guid Id => new Guid("A173EBD9-173C-410D-BBF8-879E21172A64");

        public string Beskrivelse => "Regel for Særtjenestegruppering basert på HReseptOppgjørsdata";

        public DateTime GyldigFraDato => new DateTime(2020, 01, 01);

        public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

		public SærtjenesteHReseptOppgjørsdataGruppering_2020()
        {
        }

        public SærtjenesteHReseptOppgjørsdataGruppering_2020(int sekvensnummer) : base(sekvensnummer)
        {
        }
		
		public void Utfør(List<Særtjeneste> særtjenester, List<HReseptOppgjørsdata> hReseptOppgjørsdataListe, Konfigurasjon konfigurasjon, ILogger logger)
		{
			// When no component is registered under the key "STG", FirstOrDefault yields a default
			// pair whose Value is null, and that triggers the exception.
			var drgKomponent = DRGKomponent.DrgKomponenter.FirstOrDefault(x => x.Key == "STG").Value;
			if (drgKomponent == null)
                throw new Exception("Finner ikke DRG komponent for DRGgruppering av særtjenester");
			
			var stgBeregning = new STGBeregning(konfigurasjon, drgKomponent);

			// Same lookup as the other HResept rules: it is keyed on the first link's
			// Særtjeneste_Id and throws on duplicate ids.
			var hReseptOppgjørsdataDict = hReseptOppgjørsdataListe
				.Where(h => h.EpisodeSærtjenesteKoblinger != null)
				.ToDictionary(x => x.EpisodeSærtjenesteKoblinger[0].Særtjeneste_Id, x => x);

			using (var hReseptDrgBeregningFilaksess = new HReseptDRGBeregningFilaksess(konfigurasjon.Brukerkonfigurasjon.Parametere.LagreDRGGrupperingStreng))
			{
				særtjenester.ForEach(særtjeneste => {

					if (!hReseptOppgjørsdataDict.TryGetValue(særtjeneste.Id, out var hResept))
						return;
					
					// Only Sex comes from the patient. Age, length of stay and discharge mode are
					// the same fixed values for every særtjeneste, and the diagnosis list starts
					// empty.
					var caseData = new CaseData
					{
						Sex = særtjeneste.Pasient.KjønnKode.ToString(),
						Age = "10000",
						LengthOfStay = "1",
						DischargeMode = "X",
						DiagnoseCodes = new List<DRG.Core.Types.DiagnosisPair>(), 
						ProcedureCodes = særtjeneste.Prosedyrekoder,
					};
					
					// Diagnoses are numbered from 1 in TilstandsKoder order, so the first code
					// pair becomes diagnosis 1, the second diagnosis 2.
					int diagnoseNummer = 1;
					særtjeneste.TilstandsKoder.ForEach(kodepar =>
					{
						var diagnose = new DRG.Core.Types.DiagnosisPair(kodepar.D, kodepar.M, diagnoseNummer);
						caseData.DiagnoseCodes.Add(diagnose);
						diagnoseNummer++;
					});

					DrgGroupingResult drgGroupingResult;
					DRGBeregningResultat drgBeregningResultat;
					STG stg;
					try
					{
						drgGroupingResult = stgBeregning.Beregn(caseData);

						// The id comes from pre-incrementing the shared
						// FørsteLedigeDRGBeregningResultatId, so the parameter holds the last id
						// handed out. If it is 500, this result gets 501 and the parameter is left
						// at 501. Nothing is consumed when Beregn throws.
						drgBeregningResultat = new DRGBeregningResultat
						{
							Id = ++konfigurasjon.Brukerkonfigurasjon.Parametere.FørsteLedigeDRGBeregningResultatId,
							Grupperingsregel = drgGroupingResult.GroupingRule,
							Returkode = drgGroupingResult.Code,
							Hoveddiagnosekategori = drgGroupingResult.MajorDiagnosticCategory,
							CCNivå = drgGroupingResult.ComplicationAndComorbidityLevel,
							AndreGrupperingsegenskaper = drgGroupingResult.OtherFeatures,
							AntallDiagnoseegenskaper = drgGroupingResult.DiagnosisPropertyCount,
							AntallKomplikasjonsegenskaper = drgGroupingResult.ComplicationPropertyCount,
						};					
					
						særtjeneste.Grupperingsregel = drgGroupingResult.GroupingRule;
						// Only the code on the existing STG object changes here; the full STG from
						// the configuration is attached to drgBeregningResultat below.
						særtjeneste.STG.STGKode = drgGroupingResult.Result;
					}
					catch (Exception e)
					{
						logger.Error($"DRGGruppering av særtjeneste feilet på pasient: {særtjeneste.Pasient.Nr} - særtjeneste: {særtjeneste.Id}. CaseData: Age: {caseData.Age} - DischargeMode: {caseData.DischargeMode} - LengthOfStay: {caseData.LengthOfStay} - Sex: {caseData.Sex}", e);
						throw;
					}

					// drgGroupingResult and drgBeregningResultat are definitely assigned here
					// because the catch block always rethrows.
					stg = konfigurasjon.Brukerkonfigurasjon.FinnSTG(drgGroupingResult.Result);

					if(stg != null)
					{
						drgBeregningResultat.STG = stg;
					}
					else 
					{
						var ex = new Exception("Feil STG");
						logger.Error($"Feil STG: {drgGroupingResult.Result} på særtjeneste basert på HResept: {særtjeneste.Id}", ex);
						throw ex;
					}

					if (konfigurasjon.Brukerkonfigurasjon.Parametere.LagreDRGGrupperingStreng)
					{					
						// The fields are Sex, Age, DischargeMode, LengthOfStay, an empty field,
						// then the diagnosis and procedure codes, each code list built by
						// SærtjenesteUtil with the limits given.
						særtjeneste.Grupperingsstreng = String.Join(",", new[]{
							caseData.Sex,
							caseData.Age,
							caseData.DischargeMode,
							caseData.LengthOfStay,
							String.Empty,
							SærtjenesteUtil.LagKommaseparertStrengMedDiagnosekoder(særtjeneste.TilstandsKoder, 60),
							SærtjenesteUtil.LagKommaseparertStrengMedProsedyrekoder(caseData.ProcedureCodes.ToList(), 100)
						});

						drgBeregningResultat.Grupperingsstreng = særtjeneste.Grupperingsstreng;
						
						try
						{
							hReseptDrgBeregningFilaksess.LagreDRGBeregningResultatTilFil(drgBeregningResultat);
							// After a successful write, the string, rule and return code are
							// cleared on the result object only, so the særtjeneste keeps its own
							// Grupperingsstreng and Grupperingsregel.
							drgBeregningResultat.Grupperingsstreng = String.Empty;
							drgBeregningResultat.Grupperingsregel = string.Empty;
							drgBeregningResultat.Returkode = string.Empty;
						}
						catch (Exception e)
						{
							string msg = $"Kunne ikke skrive DRGGrupperingStreng til fil for særtjeneste: {særtjeneste.Id} - Pasient: {særtjeneste.Pasient.Nr}";
							logger.Error(msg, e);
							throw;
						}
					} 

					særtjeneste.DRGBeregningResultat = drgBeregningResultat;
				});
			}

			hReseptOppgjørsdataDict.Clear();
		}
	}
}

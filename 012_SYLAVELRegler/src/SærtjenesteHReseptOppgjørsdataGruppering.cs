/*
 * Runs the STG grouper on each Særtjeneste that has matching HReseptOppgjørsdata. It builds a
 * CaseData from the patient's sex, the diagnosis pairs in TilstandsKoder and the Prosedyrekoder,
 * with fixed values for age, discharge mode and length of stay. It then writes the grouper's rule
 * and result code onto the Særtjeneste, along with a string recording the grouping input. The
 * Tilstandsliste and ProsedyreListe rules in this document supply those inputs and must run first.
 * The resulting STGKode is what the Egenskapstilordning rule later looks up.
 */
using DRG;
using DRG.Core.Types;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    public class SærtjenesteHReseptOppgjørsdataGruppering : RegelBase, IRegelSærtjenesteHReseptOppgjørsdata
    {
        public Guid Id
        {
            get
            {
                return new Guid("C189FB83-4A3A-4C20-9F11-B9CDB51BF094");
            }
        }

        public string Beskrivelse
        {
            get
            {
                return "Regel for Særtjenestegruppering basert på HReseptOppgjørsdata";
            }
        }

        public DateTime GyldigFraDato
        {
            get
            {
                return new DateTime(2018, 1, 1);
            }
        }

        public DateTime GyldigTilDato
        {
            get
            {
                return new DateTime(2019, 12, 31);
            }
        }

        public SærtjenesteHReseptOppgjørsdataGruppering() : base()
        {
        }

        public SærtjenesteHReseptOppgjørsdataGruppering(int sekvensnummer) : base(sekvensnummer)
        {
        }

        public void Utfør(List<Særtjeneste> særtjenester, List<HReseptOppgjørsdata> hReseptOppgjørsdataListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // Finner referanse til DRG-komponent
            DRGKomponent drgKomponent = DRGKomponent.DrgKomponenter.Where(x => x.Key == "STG").FirstOrDefault().Value;

            // Without a component registered under the key "STG", the rule throws before any
            // særtjeneste is touched.
            if (drgKomponent == null)
            {
                throw new Exception("Finner ikke DRG komponent for DRGgruppering av særtjenester");
            }

            // Instansierer DRG-gruppering
            STGBeregning stgGruppering = new STGBeregning(konfigurasjon, drgKomponent);

            // These are the same keys as in the other HReseptOppgjørsdata rules: the
            // Særtjeneste_Id of each entry's first link, so duplicates make ToDictionary throw.
            Dictionary<long, HReseptOppgjørsdata> hReseptOppgjørsdataDict =
                hReseptOppgjørsdataListe
                    .ToDictionary(x => x.EpisodeSærtjenesteKoblinger[0].Særtjeneste_Id, x => x);

            foreach (var særtjeneste in særtjenester)
            {
                if (hReseptOppgjørsdataDict.TryGetValue(særtjeneste.Id, out var hReseptOppgjørsdata))
                {
                    // Age, length of stay and discharge mode are the same fixed strings for every
                    // særtjeneste. Only sex, diagnoses and procedures vary between cases.
                    DRG.CaseData caseData = new DRG.CaseData() {
                        Sex = særtjeneste.Pasient.KjønnKode.ToString(),
                        Age = "10000",
                        LengthOfStay = "1",
                        DischargeMode = "X",
                        DiagnoseCodes = new List<DiagnosisPair>(),
                        ProcedureCodes = særtjeneste.Prosedyrekoder
                    };

                    // Diagnosis pairs are numbered from 1 in list order. The refusjonskode added
                    // by the Tilstandsliste rule therefore becomes pair 1, with an empty M.
                    int seqNr = 1;
                    foreach (Kodepar diagnoseKode in særtjeneste.TilstandsKoder)
                    {
                        DiagnosisPair diagPair = new DiagnosisPair(diagnoseKode.D, diagnoseKode.M, seqNr);
                        caseData.DiagnoseCodes.Add(diagPair);
                        seqNr++;
                    }

                    // Utfører DRG Grupering på særtjenesten
                    DrgGroupingResult result = stgGruppering.Beregn(caseData);

                    // When the grouper returns null, Grupperingsregel and STGKode keep their
                    // previous values, but Grupperingsstreng is still written below.
                    if (result != null)
                    {
                        særtjeneste.Grupperingsregel = result.GroupingRule;
                        særtjeneste.STG.STGKode = result.Result;
                    }

                    // The string always has the same field order: sex, age, discharge mode, length
                    // of stay, an empty field, then the diagnosis and procedure strings, built
                    // with limits 60 and 100. With sex "2", for example, it begins "2,10000,X,1,,"
                    // and is followed by the two code strings.
                    særtjeneste.Grupperingsstreng =
                        String.Join(",", new string[]
                            {
                                caseData.Sex,
                                caseData.Age,
                                caseData.DischargeMode,
                                caseData.LengthOfStay,
                                string.Empty,
                                SærtjenesteUtil.LagKommaseparertStrengMedDiagnosekoder(særtjeneste.TilstandsKoder, 60),
                                SærtjenesteUtil.LagKommaseparertStrengMedProsedyrekoder(caseData.ProcedureCodes.ToList(), 100)
                            });
                }
            }

        }
    }
}

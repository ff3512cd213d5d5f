/*
 * Groups each stay (opphold) that has several episodes through the resolver registered under the
 * key "DRG" in DRGKomponent.DrgKomponenter, and stores the result on the stay. Stays without
 * discharge mode, age or length of stay are skipped, and a stay with exactly one episode takes
 * that episode's result. Every stay that reaches the grouper takes a new id from the configuration
 * counter, has its output DRG code looked up in the configuration and, if the parameter is set,
 * has a fixed-layout input string written to file. A grouping error, an unknown DRG code or a
 * write error is logged and rethrown, which stops the loop over the remaining stays.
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
    public class OppholdDRGGruppering : RegelBase, IRegelOpphold
    {
        #region IRegel Members

        /// <summary>
        /// Kept on the instance, so when DrgKomponenter is null a later call reuses the resolver
        /// set by an earlier call.
        /// </summary>
        private DrgResolver _nyDRG;

        public Guid Id
        {
            get
            {
                return new Guid("514A393E-7E79-4E83-9B7C-8197E7E7F78E");
            }
        }

        public string Beskrivelse
        {
            get { return "Regel for Oppholdsgruppering"; }
        }

        public DateTime GyldigFraDato
        {
            get { return new DateTime(2017, 1, 1); }
        }

        public DateTime GyldigTilDato
        {
            get { return new DateTime(2099, 12, 31); }
        }

        public OppholdDRGGruppering()
        {
        }

        public OppholdDRGGruppering(int sekvensNummer):
            base(sekvensNummer)
        {
        }

        /// <summary>
        /// The stay's DRGGrupperingDiagnosekodeListe and DRGGrupperingProsedyrekodeListe must be
        /// filled before this runs, because LagCaseData and LagInputString loop over them and a
        /// foreach over null throws.
        /// </summary>
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            if (DRGKomponent.DrgKomponenter != null)
            {
                // For a missing key, FirstOrDefault gives a default KeyValuePair whose Value is
                // null, and the check below turns that into an exception.
                var drgKomponent = DRGKomponent.DrgKomponenter.FirstOrDefault(x => x.Key == "DRG").Value;
                if (drgKomponent == null)
                {
                    throw new System.Exception("Finner ikke DRG komponent for DRGberegning av episoder");
                }

                _nyDRG = drgKomponent.DrgResolver;
            }

            // The using block disposes the file writer even when the loop throws. The same
            // parameter that decides whether strings are stored also decides whether the file is
            // opened.
            using (var oppholdDRGBeregningFilaksess = new OppholdDRGBeregningFilaksess(konfigurasjon.Brukerkonfigurasjon.Parametere.LagreDRGGrupperingStreng))
            {
                foreach (var opphold in oppholdsListe)
                {
                    // Hvis oppholdet ikke har en avslutningsmåte så vil en gruppering ikke være mulig
                    if (opphold.DRGGrupperingAvslutningsmåte == null)
                    {
                       continue;
                    }

                    // Oppholdet må ha alder
                    if (!opphold.DRGGrupperingAlder.HasValue)
                    {
                        continue;
                    }

                    // Oppholdet må ha liggetid
                    if (!opphold.DRGGrupperingVarighet.HasValue)
                    {
                        continue;
                    }

                    // Oppholdet har bare én episode
                    // Bruk episodens DRGBeregningResultat
                    if (opphold.Episoder.Count == 1)
                    {
                        // No new id is used here. Stays with zero episodes do not match this
                        // branch and go on to grouping.
                        opphold.DRGBeregningResultat = opphold.Episoder.Select(p => p.Resultat.DRGBeregningResultat).First();
                        continue;
                    }

                    var grupperingsData = LagCaseData(opphold.Pasient.KjønnKode, opphold.DRGGrupperingAlder, opphold.DRGGrupperingAvslutningsmåte, opphold.DRGGrupperingVarighet, opphold.DRGGrupperingDiagnosekodeListe, opphold.DRGGrupperingProsedyrekodeListe);

                    // The counter is raised before grouping, so a stay gets the next value: a
                    // counter at 100 gives this stay id 101. A grouping that then throws has still
                    // used up that id.
                    konfigurasjon.Brukerkonfigurasjon.Parametere.FørsteLedigeDRGBeregningResultatId++;

                    DrgGroupingResult output;
                    try
                    {
                        output = this._nyDRG.Execute(grupperingsData);
                    }
                    catch (Exception e)
                    {
                        // Only age, discharge mode, length of stay and sex are logged, not the
                        // diagnosis or procedure codes.
                        logger.Error($"DRGGruppering av opphold feilet på pasient: {opphold.Pasient.Nr} - opphold: {opphold.Id}. CaseData: Age: {grupperingsData.Age} - DischargeMode: {grupperingsData.DischargeMode} - LengthOfStay: {grupperingsData.LengthOfStay} - Sex: {grupperingsData.Sex}",e);
                        throw;
                    }
                    
                    var drgBeregningResultat = new DRGBeregningResultat
                    {
                        Grupperingsregel = output.GroupingRule,
                        Returkode = output.Code,
                        Id = konfigurasjon.Brukerkonfigurasjon.Parametere.FørsteLedigeDRGBeregningResultatId,
                        Hoveddiagnosekategori = output.DiagnosticCategory,
                        CCNivå = output.ComplicationAndComorbidityLevel,
                        AndreGrupperingsegenskaper = output.OtherFeatures,
                        AntallDiagnoseegenskaper = output.DiagnosisPropertyCount,
                        AntallKomplikasjonsegenskaper = output.ComplicationPropertyCount,

                    };

                    // The grouper returns only a code, and FinnDRG maps it to the configured DRG
                    // object. A code the configuration does not know stops the whole run.
                    SYLAVEL.Model.Konfigurasjon.DRG drg = konfigurasjon.Brukerkonfigurasjon.FinnDRG(output.Result);
                    if (drg != null)
                    {
                        drgBeregningResultat.DRG = drg;
                    }
                    else
                    {
                        var e = new System.Exception("Feil DRG");
                        logger.Error($"Feil DRG: {output.Result} på opphold: {opphold.Id}", e);
                        throw e;
                    }

                    if (konfigurasjon.Brukerkonfigurasjon.Parametere.LagreDRGGrupperingStreng)
                    {
                        // Sett DRGGrupperingsInputStreng
                        string grupperingsInputString = LagInputString(opphold.Pasient.KjønnKode, opphold.DRGGrupperingAlder, opphold.DRGGrupperingAvslutningsmåte, opphold.DRGGrupperingVarighet, opphold.DRGGrupperingDiagnosekodeListe, opphold.DRGGrupperingProsedyrekodeListe);
                        drgBeregningResultat.Grupperingsstreng = grupperingsInputString;
                        try
                        {
                            oppholdDRGBeregningFilaksess.LagreDRGBeregningResultatTilFil(drgBeregningResultat);
                            // These three fields are written to file and then cleared, so the
                            // result kept on the stay no longer holds them.
                            drgBeregningResultat.Grupperingsstreng = string.Empty;
                            drgBeregningResultat.Grupperingsregel = string.Empty;
                            drgBeregningResultat.Returkode = string.Empty;
                        }
                        catch (Exception e)
                        {
                            var beskrivelse = $"Kunne ikke skrive DRGGrupperingStreng til fil for opphold: {opphold.Id} - Pasient: {opphold.Pasient.Nr}";
                            logger.Error(beskrivelse,e);
                            
                            throw;
                        }
                    }

                    // The result is stored on the stay only after grouping, the DRG lookup and any
                    // file write have all succeeded.
                    opphold.DRGBeregningResultat = drgBeregningResultat;

                }
            }

        }

        private static CaseData LagCaseData(int kjønnKode, int? drgGrupperingsAlder, string drgGrupperingsAvslutningsmåte, int? drgGrupperingsVarighet, List<DiagnosePar> diagnosekoder, List<string> prosedyrekoder)
        {
            // The callers have already filtered out null age and length of stay, so the nullable
            // ToString calls never produce an empty value here.
            var grupperingsData = new CaseData
            {
                Age = drgGrupperingsAlder.ToString(),
                LengthOfStay = drgGrupperingsVarighet.ToString(),
                Sex = kjønnKode.ToString(),
                DischargeMode = drgGrupperingsAvslutningsmåte
            };
            
            // Diagnosis pairs are numbered from 1 in list order, so the second pair gets position
            // 2.
            int i = 1;
            foreach (DiagnosePar diagnosekode in diagnosekoder)
            {
                grupperingsData.DiagnoseCodes.Add(new DRG.Core.Types.DiagnosisPair(diagnosekode.Kode1, diagnosekode.Kode2, i));
                i++;
            }

            foreach (string prosedyrekode in prosedyrekoder)
            {
                grupperingsData.ProcedureCodes.Add(prosedyrekode);
            }
            return grupperingsData;
        }

        /// <summary>
        /// Builds one line with sex, age, discharge mode, length of stay, an empty field, 60
        /// diagnosis fields and 100 procedure fields, 165 fields in all. Each pair fills two
        /// diagnosis fields, so at most 30 pairs fit.
        /// </summary>
        private static String LagInputString(int kjønnKode, int? drgGrupperingsAlder, string drgGrupperingsAvslutningsmåte, int? drgGrupperingsVarighet, IEnumerable<DiagnosePar> diagnoseKoder, List<string> prosedyrekoder)
        {
            List<string> listeMedDiagnoseKoder = new List<string>();
            foreach (DiagnosePar diagnosekodePar in diagnoseKoder)
            {
                listeMedDiagnoseKoder.Add(diagnosekodePar.Kode1);
                listeMedDiagnoseKoder.Add(diagnosekodePar.Kode2);
            }
            string diagnosekoderStreng = LagKommaseparertStreng(listeMedDiagnoseKoder, 60);
            string prosedyrekoderStreng = LagKommaseparertStreng(prosedyrekoder, 100);

            // Filformat, kommaseparert
            return string.Join(",", kjønnKode, drgGrupperingsAlder, drgGrupperingsAvslutningsmåte, drgGrupperingsVarighet, string.Empty, diagnosekoderStreng, prosedyrekoderStreng);
        }

        /// <summary>
        /// Pads or cuts the list to exactly lengde fields. Three codes with lengde 5 give
        /// "a,b,c,,". With 70 codes and lengde 60, only the first 60 are kept.
        /// </summary>
        private static string LagKommaseparertStreng(List<string> kodeverdier, int lengde)
        {
            // Fyll med empty-strings opp til fast lengde
            var emptyListe = new List<string>();
            // Pads a copy, so the caller's list, such as the stay's procedure list, is left as it
            // was.
            for (int i = kodeverdier.Count; i < lengde; i++)
            {
                emptyListe.Add(string.Empty);
            }
            kodeverdier = kodeverdier.Concat(emptyListe).ToList();

            return string.Join(",", kodeverdier.Take(lengde));
        }

        #endregion
    }
}

/*
 * Groups each qualifying episode into a DRG with the resolver registered under the key "DRG", and
 * stores the outcome on the episode's result. Utfør first takes the resolver from the shared
 * component registry. For each episode it then builds CaseData from sex, age, discharge mode,
 * length of stay and the diagnosis and procedure lists, runs the resolver, and maps the resolver's
 * fields into a DRGBeregningResultat. That result gets an id from a counter kept in the user
 * configuration parameters. The returned DRG code is looked up in the configuration, and when the
 * save flag is set, the grouping input string is also written through a file writer opened once
 * for the whole run. Any grouping, lookup or file failure is logged and rethrown, which stops the
 * run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRG;
using DRG.Core.Types;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public class EpisodeDRGGruppering : RegelBase, IRegelOpphold
    {
        /// <summary>
        /// Set on each Utfør call when the component registry exists; otherwise the value from an
        /// earlier call stays in use.
        /// </summary>
        private DrgResolver _nyDRG;

        public Guid Id
        {
            get { return new Guid("F689CF7E-3FE5-48AC-A92D-1455CF811FAB"); }
        }

        public string Beskrivelse
        {
            get { return "Regel for Episodegruppering"; }
        }

        public DateTime GyldigFraDato
        {
            get { return new DateTime(2017, 1, 1); }
        }

        public DateTime GyldigTilDato
        {
            get { return new DateTime(2099, 12, 31); }
        }

        public EpisodeDRGGruppering()
        {
        }

        /// <summary>
        /// Konstruktør for opprettelse av et regelobjekt med sekvensnummer som primærnøkkel
        /// </summary>
        /// <param name="sekvensNummer">I primærnøkkel</param>
        public EpisodeDRGGruppering(int sekvensNummer)
            : base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon,
                          ILogger logger)
        {
            // The lookup takes the first entry with key "DRG"; a registry without that entry is an
            // error, since no episode could then be grouped.
            if (DRGKomponent.DrgKomponenter != null)
            {
                var drgKomponent = DRGKomponent.DrgKomponenter.FirstOrDefault(x => x.Key == "DRG").Value;

                if (drgKomponent == null)
                {
                    throw new Exception("Finner ikke DRG komponent for DRGberegning av episoder");
                }

                this._nyDRG = drgKomponent.DrgResolver;
            }

            // One writer serves all episodes and is disposed after the loop; it receives the save
            // flag, and records are written to it only when that flag is set.
            using (var fReg = new EpisodeDRGBeregningFilaksess(konfigurasjon.Brukerkonfigurasjon.Parametere.LagreDRGGrupperingStreng))
            {
                foreach (var episode in episoder)
                {
                    if (episode.Resultat.DRGGrupperingAvslutningsmåte != null)
                    {
                      
                            // Kun grupper dersom både alder, varighet og avslutningsmåte er utfylt på episoden

                            if (episode.Resultat.DRGGrupperingAlder != null)
                            {
                                if (episode.Resultat.DRGGrupperingVarighet != null)
                                {
                                    // Built before the try block so the catch can log its age,
                                    // discharge mode, length of stay and sex.
                                    CaseData caseData = LagCaseData(episode.Pasient.KjønnKode, episode.Resultat.DRGGrupperingAlder, episode.Resultat.DRGGrupperingAvslutningsmåte, episode.Resultat.DRGGrupperingVarighet, episode.DRGGrupperingDiagnosekodeListe, episode.DRGGrupperingProsedyrekodeListe);
                                    // The counter is advanced before grouping, so each grouped
                                    // episode gets the next free id: with the parameter at 100 the
                                    // result gets id 101, and the parameter stays at 101 for the
                                    // next episode.
                                    konfigurasjon.Brukerkonfigurasjon.Parametere.FørsteLedigeDRGBeregningResultatId++;
                                    DrgGroupingResult result;
                                    DRGBeregningResultat drgBeregningResultat;

                                    try
                                    {

                                        result = _nyDRG.Execute(caseData);

                                        // Copies the grouping rule, return code, diagnostic
                                        // category, CC level, other features and the two property
                                        // counts; the DRG itself is attached after the lookup
                                        // below.
                                        drgBeregningResultat = new DRGBeregningResultat
                                            {
                                                Grupperingsregel = result.GroupingRule,
                                                Returkode = result.Code,
                                                Id = konfigurasjon.Brukerkonfigurasjon.Parametere.FørsteLedigeDRGBeregningResultatId,
                                                Hoveddiagnosekategori = result.DiagnosticCategory,
                                                CCNivå = result.ComplicationAndComorbidityLevel,
                                                AndreGrupperingsegenskaper = result.OtherFeatures,
                                                AntallDiagnoseegenskaper = result.DiagnosisPropertyCount,
                                                AntallKomplikasjonsegenskaper = result.ComplicationPropertyCount
                                            };
                                          
                                    }
                                    catch (Exception ex)
                                    {
                                        logger.Error(
                                            "DRGBeregning feilet på pasient: " + episode.Pasient.Nr + " - episode: " +
                                            episode.EpisodeId + ". " +
                                            "CaseData: Age: " + caseData.Age +
                                            " - DischargeMode: " + caseData.DischargeMode +
                                            " - LengthOfStay: " + caseData.LengthOfStay +
                                            " - Sex: " + caseData.Sex, ex);
                                        // Rethrowing keeps the original stack and ends processing
                                        // of the remaining episodes.
                                        throw;
                                    }
  
                                     // The resolver returns only a code; the DRG object attached
                                     // to the result comes from the user configuration.
                                     var drg = konfigurasjon.Brukerkonfigurasjon.FinnDRG(result.Result);

                                      if (drg != null)
                                      {
                                          drgBeregningResultat.DRG = drg;
                                      }
                                      else
                                      {
                                          // A code the configuration does not know is fatal: the
                                          // episode id and code are logged and the exception is
                                          // thrown, so the episode gets no result.
                                          var ex = new Exception("Feil DRG");
                                          logger.Error("Feil DRG: " + result.Result + " på episode: " + episode.EpisodeId,
                                                       ex);
                                          throw ex;
                                      }



                                    // Only with this flag is the input string built and written;
                                    // without it, the grouping rule and return code stay on the
                                    // result and Grupperingsstreng is not set.
                                    if (konfigurasjon.Brukerkonfigurasjon.Parametere.LagreDRGGrupperingStreng)
                                    {
                                        // Uses the same inputs as LagCaseData, so the saved line
                                        // matches what the resolver was given.
                                        string inputString = LagInputString(episode.Pasient.KjønnKode,
                                                                            episode.Resultat.DRGGrupperingAlder,
                                                                            episode.Resultat.
                                                                                DRGGrupperingAvslutningsmåte,
                                                                            episode.Resultat.DRGGrupperingVarighet,
                                                                            episode.DRGGrupperingDiagnosekodeListe,
                                                                            episode.DRGGrupperingProsedyrekodeListe);

                                        drgBeregningResultat.Grupperingsstreng = inputString;

                                        try
                                        {
                                            fReg.LagreDRGBeregningResultatTilFil(drgBeregningResultat);

                                            // After a successful write, the string, grouping rule
                                            // and return code are cleared, so these values remain
                                            // only in the file and not on the episode's result.
                                            drgBeregningResultat.Grupperingsstreng = string.Empty;
                                            drgBeregningResultat.Grupperingsregel = string.Empty;
                                            drgBeregningResultat.Returkode = string.Empty;
                                            
                                        } catch (Exception ex)
                                        {
                                            string melding = "Kunne ikke skrive DRGGrupperingStreng til fil for episode: " +  episode.EpisodeId + " - Pasient: " + episode.Pasient.Nr;
                                            logger.Error(melding, ex);
                                            throw;
                                        }
                                    }
                                    

                                    // Assigned only after the DRG lookup and any file write have
                                    // succeeded.
                                    episode.Resultat.DRGBeregningResultat = drgBeregningResultat;

                                }
                            }
                        
                    }
                }

            // Runs once after all episodes, before the writer is disposed.
            logger.LogMemory("etter DRG beregning episode");
            }
        }

        /// <summary>
        /// Builds the comma-separated grouping line: sex, age, discharge mode, length of stay, an
        /// empty field, 60 diagnosis slots and 100 procedure slots. Each diagnosis pair fills two
        /// slots, Kode1 then Kode2, so at most 30 pairs fit and later ones are dropped. Example:
        /// sex 1, age 45, mode H, stay 3, one pair and no procedures gives 1,45,H,3, then an empty
        /// field, then the two codes with 58 empty slots, then 100 empty slots.
        /// </summary>
        private static string LagInputString(int kjønnKode, int? drgGrupperingsAlder, string drgGrupperingsAvslutningsmåte, int? drgGrupperingsVarighet, IEnumerable<DiagnosePar> diagnoseKoder, List<string> prosedyrekoder)
        {
            var drgBeregningInputstreng = new List<string>();
            foreach (var diagnose in diagnoseKoder)
            {
                drgBeregningInputstreng.Add(diagnose.Kode1);
                drgBeregningInputstreng.Add(diagnose.Kode2);
            }
            var diagnosestreng = LagKommaseparertStreng(drgBeregningInputstreng, 60);

            var prosedyrestreng = LagKommaseparertStreng(prosedyrekoder, 100);

            var drgBeregningsstreng = string.Join(",", kjønnKode, drgGrupperingsAlder, drgGrupperingsAvslutningsmåte,
                                                  drgGrupperingsVarighet, string.Empty, diagnosestreng, prosedyrestreng);

            return drgBeregningsstreng;
        }


        /// <summary>
        /// Age, stay and sex become strings, and diagnosis pairs get sequence numbers from 1 in
        /// list order, so the first pair is 1 and the second is 2. Procedure codes are added in the
        /// given order with no limit, unlike the 100-slot input string.
        /// </summary>
        private static CaseData LagCaseData(int kjønnKode, int? drgGrupperingsAlder, string drgGrupperingsAvslutningsmåte, int? drgGrupperingsVarighet, IEnumerable<DiagnosePar> diagnosekoder, IEnumerable<string> prosedyrekoder )
        {
            CaseData caseData = new CaseData();

            caseData.Age = drgGrupperingsAlder.ToString();
            caseData.LengthOfStay = drgGrupperingsVarighet.ToString();
            caseData.Sex = kjønnKode.ToString();
            caseData.DischargeMode = drgGrupperingsAvslutningsmåte;
            int sekvensnr = 1;
            foreach (var diagnosekode in diagnosekoder)
            {
                caseData.DiagnoseCodes.Add(new DiagnosisPair(diagnosekode.Kode1, diagnosekode.Kode2, sekvensnr));
                sekvensnr++;
            }

            foreach (var prosedyrekode in prosedyrekoder)
            {
                caseData.ProcedureCodes.Add(prosedyrekode);
            }

            return caseData;
        }


        /// <summary>
        /// Always yields exactly lengde slots: shorter lists are padded with empty strings, and
        /// longer ones are cut after lengde codes. Example: 3 codes with lengde 60 give the 3 codes
        /// and then 57 empty values, joined by 59 commas; 65 codes keep only the first 60.
        /// </summary>
        private static string LagKommaseparertStreng(List<string> kodeverdier, int lengde)
        {
            List<string> blankeVerdier = new List<string>();
            // The loop runs only while Count is below lengde, so a full or longer list gets no
            // padding.
            for (int sekvensNummer = kodeverdier.Count; sekvensNummer < lengde; sekvensNummer++)
            {
                blankeVerdier.Add("");
            }
            // The padding goes into a copy, so the caller's list keeps only its own codes.
            kodeverdier = kodeverdier.Concat(blankeVerdier).ToList();
            string retur =  string.Join(",", kodeverdier.Take(lengde));
            return retur;
        }

    }
}

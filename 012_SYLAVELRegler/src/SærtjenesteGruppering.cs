/*
 * Runs each linked special service through the DRG grouper registered under the key "STG" and
 * stores the grouping rule and resulting STG code on the service. It also stores a comma-separated
 * string of the grouping input. Each service is matched to its episode through the link dictionary
 * built by SærtjenesteEpisodeHolder from episodes that have a link list. The STG code written here
 * is the code SærtjenesteEgenskapstilordning looks up in the configuration.
 */
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Logg;
using DRG;
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Regler;
using DRG.Core.Types;
namespace SYLAVEL.Regler {
    public class SærtjenesteGruppering : RegelBase, IRegelSærtjeneste
    {
        #region Constructors

        public SærtjenesteGruppering()
        { }

        public SærtjenesteGruppering(int sekvensnummer)
            : base(sekvensnummer)
        { }

        #endregion

        #region IRegel

        /// <summary>
        /// Guid til grupperingsreglene
        /// </summary>
        public Guid Id
        {
            get { return new Guid("8C95FEE0-4872-418A-B5BE-FEF797E98861"); }
        }

        /// <summary>
        /// Beskrivelse av grupperingsreglene
        /// </summary>
        public string Beskrivelse
        {
            get { return "Regel for Særtjenestegruppering"; }
        }

        public DateTime GyldigFraDato
        {
            get { return new DateTime(2014, 01, 01); }
        }

        public DateTime GyldigTilDato
        {
            get { return new DateTime(2019, 12, 31); }
        }

        #endregion

        #region Gruppering

        /// <summary>
        /// Gruppering av episoder
        /// </summary>
        public void Utfør(List<Episode> episoder, List<Model.Særtjeneste> særtjenester, List<Opphold> opphold,
                          Konfigurasjon konfigurasjon, ILogger logger)
        {
            // A missing "STG" component stops the whole rule with an exception before any service
            // is touched.
            var drgKomponent = DRGKomponent.DrgKomponenter.FirstOrDefault(x => x.Key == "STG").Value;

            if (drgKomponent == null)
            {
                throw new Exception("Finner ikke DRG komponent for DRGgruppering av særtjenester");
            }

            STGBeregning stgBeregning = new STGBeregning(konfigurasjon, drgKomponent);

            var meldingerDict = episoder.Where(x => x.EpisodeSærtjenesteKoblinger != null).ToDictionary(x => x.Id, x => x);

            Dictionary<long, SærtjenesteEpisodeHolder> koblingMap = SærtjenesteEpisodeHolder.LageKoblingsDictionary(meldingerDict);

            foreach (var særtjeneste in særtjenester)
            {
                SærtjenesteEpisodeHolder koblet;

                if (koblingMap.TryGetValue(særtjeneste.Id, out koblet))
                {
                    Episode episode = meldingerDict[koblet.EpisodeId];
                    if (episode == null)
                    {
                        continue;
                    }

                    // Length of stay and discharge mode are fixed at "1" and "X"; age is empty
                    // when the episode has no result.
                    var caseData = new CaseData()
                    {
                        Sex = særtjeneste.Pasient.KjønnKode.ToString(),
                        Age = episode.Resultat != null ? episode.Resultat.DRGGrupperingAlder.ToString() : "",
                        LengthOfStay = "1",
                        DischargeMode = "X",
                        ProcedureCodes = særtjeneste.Prosedyrekoder,
                        DiagnoseCodes = new List<DiagnosisPair>()
                    };

                    // Diagnoses are numbered from 1 in the order of TilstandsKoder, so three codes
                    // get positions 1, 2 and 3.
                    int i = 1;
                    foreach (var diagnose in særtjeneste.TilstandsKoder)
                    {
                        var diag = new DiagnosisPair(diagnose.D, diagnose.M, i);

                        caseData.DiagnoseCodes.Add(diag);
                        i++;
                    }

                    var resultat = stgBeregning.Beregn(caseData);

                    // With a null result the service keeps its earlier grouping rule and STG code,
                    // but the grouping string below is still written.
                    if (resultat != null)
                    {
                        særtjeneste.Grupperingsregel = resultat.GroupingRule;
                        særtjeneste.STG.STGKode = resultat.Result;
                    }

                    // Field order is sex, age, discharge mode, length of stay, an empty field,
                    // diagnoses and procedures, which differs from the CaseData order. For
                    // example, a 45-year-old gives "<sex>,45,X,1,,<diagnoses>,<procedures>". The
                    // helpers receive 60 and 100.
                    særtjeneste.Grupperingsstreng = String.Join(",", new string[] {
                        caseData.Sex, caseData.Age, caseData.DischargeMode, caseData.LengthOfStay, String.Empty,
                        SærtjenesteUtil.LagKommaseparertStrengMedDiagnosekoder( særtjeneste.TilstandsKoder, 60),
                        SærtjenesteUtil.LagKommaseparertStrengMedProsedyrekoder(caseData.ProcedureCodes.ToList(), 100)
                    });
                }
            }

            meldingerDict.Clear();
            koblingMap.Clear();
        }
        #endregion
    }
}

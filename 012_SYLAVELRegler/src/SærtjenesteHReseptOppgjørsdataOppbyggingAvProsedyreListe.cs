/*
 * Gives each Særtjenestes that has matching HReseptOppgjørsdata with a non-empty ATCKode a new
 * procedure list. The list holds the fixed entry "SYLAVEL_001" followed by the ATC code. The
 * grouping rule passes this list to the grouper as ProcedureCodes, so this rule must run before
 * it.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    public class SærtjenesteHReseptOppgjørsdataOppbyggingAvProsedyreListe : RegelBase, IRegelSærtjenesteHReseptOppgjørsdata
    {
        public Guid Id
        {
            get
            {
                return new Guid("9C867C99-3AFD-4C41-9CED-F282C4D30962");
            }
        }

        public string Beskrivelse
        {
            get
            {
                return "Regel for oppbygging av Prosedyreliste for gruppering av Særtjenester basert på HReseptOppgjørsdata";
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

        public SærtjenesteHReseptOppgjørsdataOppbyggingAvProsedyreListe() : base()
        {
        }

        public SærtjenesteHReseptOppgjørsdataOppbyggingAvProsedyreListe(int sekvensnummer) : base(sekvensnummer)
        {
        }

        public void Utfør(List<Særtjeneste> særtjenester, List<HReseptOppgjørsdata> hReseptOppgjørsdata, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // Matching uses the Særtjeneste_Id of each entry's first link, the same key the other
            // HReseptOppgjørsdata rules use.
            Dictionary<long, HReseptOppgjørsdata> hReseptOppgjørsdataDict = hReseptOppgjørsdata
                .ToDictionary(x => x.EpisodeSærtjenesteKoblinger[0].Særtjeneste_Id, x => x);

            særtjenester.ForEach(særtjeneste =>
            {
                // Inside the ForEach lambda, return only skips to the next særtjeneste.
                if (!hReseptOppgjørsdataDict.TryGetValue(særtjeneste.Id, out var hResOppgjdatasærtjeneste))
                    return;

                // An empty or null ATC code leaves the existing Prosedyrekoder unchanged.
                if (string.IsNullOrEmpty(hResOppgjdatasærtjeneste.ATCKode))
                    return;

                // The list is replaced rather than extended, so procedure codes from elsewhere are
                // dropped, and running the rule again gives the same two entries.
                særtjeneste.Prosedyrekoder = new List<string>() {
                    "SYLAVEL_001",
                    hResOppgjdatasærtjeneste.ATCKode
                };
            });
        }
    }
}

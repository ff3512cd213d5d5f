/*
 * Sets the procedure list used for grouping on each særtjeneste linked to an HResept record. It
 * matches records through the first link's Særtjeneste_Id, as the other HResept rules do, and
 * throws on duplicate ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
	public class SærtjenesteHReseptOppgjørsdataOppbyggingAvProsedyreListe_2020 : RegelBase, IRegelSærtjenesteHReseptOppgjørsdata
    {
		public Guid Id => new Guid("9ECBD7E6-FE39-4A5D-8BC9-8840CBADB647");

        public string Beskrivelse => "Regel for oppbygging av Prosedyreliste for gruppering av Særtjenester basert på HReseptOppgjørsdata";

        public DateTime GyldigFraDato => new DateTime(2020, 01, 01);

        public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

		public SærtjenesteHReseptOppgjørsdataOppbyggingAvProsedyreListe_2020()
        {
        }

        public SærtjenesteHReseptOppgjørsdataOppbyggingAvProsedyreListe_2020(int sekvensnummer) : base(sekvensnummer)
        {
        }
		
		public void Utfør(List<Særtjeneste> særtjenester, List<HReseptOppgjørsdata> hReseptOppgjørsdata, Konfigurasjon konfigurasjon, ILogger logger)
		{
			var hReseptOppgjørsdataDict = hReseptOppgjørsdata.Where(h => h.EpisodeSærtjenesteKoblinger != null).ToDictionary(x => x.EpisodeSærtjenesteKoblinger[0].Særtjeneste_Id, x => x);

			særtjenester.ForEach(særtjeneste => {

				if (!hReseptOppgjørsdataDict.TryGetValue(særtjeneste.Id, out var oppgjørsdata))
					return;

				// A null or empty ATCKode leaves Prosedyrekoder as it was. Otherwise the list is
				// replaced, not appended to, by two codes: the fixed SYLAVEL_001 first, then the
				// ATC code. The grouping rule passes this list on as ProcedureCodes.
				if (!String.IsNullOrEmpty(oppgjørsdata.ATCKode))
				{
					særtjeneste.Prosedyrekoder = new List<string> { "SYLAVEL_001", oppgjørsdata.ATCKode };
				}
			});

			hReseptOppgjørsdataDict.Clear();
		}
	}
}

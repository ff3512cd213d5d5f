/*
 * Adds the record's Refusjonskode as the main condition of each linked særtjeneste in two places.
 * It goes into TilstandsKoder as a D/M code pair, which the grouping rule turns into numbered
 * diagnoses, and into Tilstander as a Tilstand holding one Kode. Records are matched through the
 * first link's Særtjeneste_Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
	public class SærtjenesteHReseptOppgjørsdataOppbyggingAvTilstandsliste_2020 : RegelBase, IRegelSærtjenesteHReseptOppgjørsdata
    {
		public Guid Id => new Guid("78A3B0E8-F1B4-4146-8962-4CA46435FE89");

        public string Beskrivelse => "Regel for oppbygging av Tilstandsliste for gruppering av Særtjenester basert på HReseptOppgjørsdata";

        public DateTime GyldigFraDato => new DateTime(2020, 01, 01);

        public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

		public SærtjenesteHReseptOppgjørsdataOppbyggingAvTilstandsliste_2020()
        {
        }

        public SærtjenesteHReseptOppgjørsdataOppbyggingAvTilstandsliste_2020(int sekvensnummer) : base(sekvensnummer)
        {
        }
		
		public void Utfør(List<Særtjeneste> særtjenester, List<HReseptOppgjørsdata> hReseptOppgjørsdataListe, Konfigurasjon konfigurasjon, ILogger logger)
		{
			var hReseptOppgjørsdataDict = hReseptOppgjørsdataListe.Where(h => h.EpisodeSærtjenesteKoblinger != null).ToDictionary(x => x.EpisodeSærtjenesteKoblinger[0].Særtjeneste_Id, x => x);

			foreach (var særtjeneste in særtjenester)
			{
				// A særtjeneste with no linked record, or whose record has an empty Refusjonskode,
				// gets nothing added.
				if (hReseptOppgjørsdataDict.TryGetValue(særtjeneste.Id, out var hReseptOppgjørsdata) && !String.IsNullOrEmpty(hReseptOppgjørsdata.Refusjonskode))
				{
					var kodepar = new Kodepar
					{
						D = hReseptOppgjørsdata.Refusjonskode,
						M = String.Empty,
					};

					var kode = new Kode()
					{
						KodeNr = 1,
						Kodeverk = "D",
						Verdi = hReseptOppgjørsdata.Refusjonskode
					};

					var tilstand = new Tilstand
					{
						TilstandNr = 1,
						Koder = new List<Kode> { kode },
						ErHovedtilstand = true
					};

					// Both lists are appended to rather than replaced. Running the rule twice on
					// the same særtjenester therefore adds a second identical pair and a second
					// Tilstand that is also numbered 1.
					særtjeneste.TilstandsKoder.Add(kodepar);
					særtjeneste.Tilstander.Add(tilstand);
				}
			}

			hReseptOppgjørsdataDict.Clear();
		}
	}
}

/*
 * Builds, for each stay, the code list used for DRG grouping: procedure code values first, then
 * the stay's takst numbers. For each stay, Utfør uses either all of the stay's procedures or a
 * narrower selection. That selection is the main episode's procedures, plus copies of other
 * episodes' procedures cut down to always-include exception codes, plus procedures from
 * department-stay episodes whose LOSDøgnskiller is 0. Both paths end in
 * LagListeMedProsedyrekodeverdier, and the episode list argument is not read.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using static SYLAVEL.Model.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
	/// <summary>
	/// Denne regelen bygger opp en liste over prosedyrekoder for DRG-gruppering for hvert Opphold.
	/// Prosedyrekodene legges til først (alle, eller de fra hovedepisoden med unntakskoder og avdelingsopphold med LOSDøgnskiller 0), og deretter takstene på Oppholdet.
	/// </summary>
	public class OppholdDRGGrupperingOppbyggingAvProsedyrekodeListe : RegelBase, IRegelOpphold
	{
		#region Public Methods
		public Guid Id => new Guid("0473EE4E-5CB9-4D4C-8ED1-D5195282BDCA");

		public string Beskrivelse => "Regel for oppbygging av ProsedyrekodeListe for gruppering av Opphold";

		public DateTime GyldigFraDato => new DateTime(2017, 1, 1);

		public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

		public OppholdDRGGrupperingOppbyggingAvProsedyrekodeListe() : base()
		{

        }

		/// <summary>
		/// Konstruksjon
		/// </summary>
		/// <param name="sekvensNummer"></param>
		public OppholdDRGGrupperingOppbyggingAvProsedyrekodeListe(int sekvensNummer) : base(sekvensNummer)
		{
		}

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
		{
			foreach (var opphold in oppholdsListe)
			{
				// With exactly one episode valid for the stay description there is nothing to
				// narrow, so all procedures are used.
				bool harKunEnGyldigEpisodeForOppholdsbeskrivelse = opphold.Episoder.Count(x => x.Resultat.ErGyldigForOppholdsbeskrivelse) == 1;
				bool brukProsedyrerSomMatcherHovediagnosekode = konfigurasjon.Brukerkonfigurasjon.Parametere.OppholdsgrupperingMedUtvalgteProsedyrer;
				// True only when the main episode has a DRG code and that code is listed under the
				// exception type that asks for every episode's procedures. The null-conditional
				// chain turns a missing main episode or result into false.
				bool brukUnntaksliste = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe != null && konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(k => k.Unntakstype == "HovedEpisodeDRGKoder for inklusjon av alle Episoders prosedyrer ved DRG-gruppering").Any(k => opphold.Hovedepisode?.Resultat?.DRGBeregningResultat?.DRG?.DRGKode != null && k.Kode == opphold.Hovedepisode.Resultat.DRGBeregningResultat.DRG.DRGKode);

                // The narrow selection applies only when the stay has zero or several valid
                // episodes, the selected-procedures parameter is on, and the main episode's DRG is
                // not an exception.
                if ((harKunEnGyldigEpisodeForOppholdsbeskrivelse || !brukProsedyrerSomMatcherHovediagnosekode) || brukUnntaksliste)
				{
					opphold.DRGGrupperingProsedyrekodeListe = LagListeMedProsedyrekodeverdier(opphold.Prosedyrer);
				}
                else
                {
                    // With no main episode this list is empty, and the loop below selects nothing
                    // either, leaving only department-stay procedures.
                    var allepros = opphold.Prosedyrer.ToList().Where(x => (opphold.Hovedepisode != null) && (x.OpphavEpisode.Id == opphold.Hovedepisode.Id)).ToList();
                    if (konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe != null)
                    {
                        var unntaksprosedyrekoder = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(u => u.Unntakstype == "Prosedyrekoder som alltid inkluderes ved DRG-gruppering").ToList();
                        foreach (var prosedyre in opphold.Prosedyrer.Where(x => (opphold.Hovedepisode != null) && (x.OpphavEpisode.Id != opphold.Hovedepisode.Id)))
                        {
                            // Gathers this procedure's codes whose value matches any
                            // always-include code. A code matched by two exception entries is
                            // added twice, which the final Distinct absorbs.
                            var p = unntaksprosedyrekoder.SelectMany( u => prosedyre.Koder.Where(x => (x.Verdi == u.Kode))).ToList();
                            if (p.Count > 0)
                            {
                                // The copy keeps the original number, origin episode and id but
                                // only the matched codes, so the procedure on the stay is left as
                                // is and ProsedyreNr ordering still places it.
                                var items = new Prosedyre() {
                                    ProsedyreNr = prosedyre.ProsedyreNr,
                                    OpphavEpisode = prosedyre.OpphavEpisode,
                                    Id = prosedyre.Id,
                                    Koder = new List<Kode>()

                            };
                                foreach (var i in p)
                                {
                                    items.Koder.Add(i);
                                }
                                allepros.Add(items);
                            }

                        }

                    }
                    // These are added whole, even when their episode is the main one or some of
                    // their codes were copied above, so values can repeat until the final
                    // Distinct.
                    allepros.AddRange(FinnProsedyrerSomStammerFraEpisoderAvTypenAvdOppholdOgLOSDøgnskillerEr0(opphold));
                    opphold.DRGGrupperingProsedyrekodeListe = LagListeMedProsedyrekodeverdier(allepros);
                }

                var takstListe = new List<string>();
                if (opphold.Takster != null)
                {
                    takstListe = LagListeMedTakstverdier(opphold.Takster);
                }
                // Takst numbers follow the procedure codes and are not de-duplicated against them.
                opphold.DRGGrupperingProsedyrekodeListe.AddRange(takstListe);

            }
		}

        private List<string> LagListeMedTakstverdier(List<Takst> takster)
        {
            var takstListe = new List<string>();

            if (takster == null || takster.Count == 0)
            {
                return takstListe;
            }

            var t = takster.Where(p => p.Takstnummer != null).ToList();
            if (!t.Any())
            {
                return takstListe;
            }

            takstListe = t
                        .OrderBy(p => p.Takstnummer)
                        .Select(t => t.Takstnummer)
                        .ToList();
            return takstListe.Select(t => t).Distinct().ToList();
        }

        private static List<string> LagListeMedProsedyrekodeverdier(List<Prosedyre> prosedyrer)
		{
			var prosedyrekodeverdiListe = new List<string>();

			if (prosedyrer == null || prosedyrer.Count == 0)
			{
				return prosedyrekodeverdiListe;
			}

			var p = prosedyrer.Where(p => p.Koder != null).ToList();
			if (!p.Any())
			{
				return prosedyrekodeverdiListe;
			}

			prosedyrekodeverdiListe = p
 				.OrderBy(p => p.ProsedyreNr)
					.SelectMany(p => p.Koder)
					.Where(k => k.KodeNr < 3)
					.OrderBy(k => k.KodeNr)
					.Select(k => k.Verdi)
				.ToList();

			prosedyrekodeverdiListe.AddRange(
				p
				.OrderBy(p => p.ProsedyreNr)
				.SelectMany(p => p.Koder)
				.Where(k => k.KodeNr >= 3)
				.OrderBy(k => k.KodeNr)
				.Select(k => k.Verdi)
				);

			return prosedyrekodeverdiListe.Distinct().ToList();
		}

		private static List<Prosedyre> FinnProsedyrerSomStammerFraEpisoderAvTypenAvdOppholdOgLOSDøgnskillerEr0(Opphold opphold)
		{
			var prosedyrer = new List<Prosedyre>();

			foreach (var prosedyre in opphold.Prosedyrer)
			{
				// A procedure qualifies when its origin episode is in this stay, is specialised as
				// Avdelingsopphold and has LOSDøgnskiller equal to 0.
				if (opphold.Episoder.Any(e => e.Id == prosedyre.OpphavEpisode.Id && e.Resultat.Spesialisering == EpisodeSpesialisering.Avdelingsopphold && e.Resultat.LOSDøgnskiller == 0))
				{
					prosedyrer.Add(prosedyre);
				}
			}

			return prosedyrer;
		}
		#endregion
	}
}

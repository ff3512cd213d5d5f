/*
 * Builds, for each episode, the ordered list of code strings handed to DRG grouping: first the
 * values of the episode's own procedure codes, then the takst numbers of its contact. Utfør drives
 * the work and calls one static helper per source. Each helper drops null entries, orders the
 * values and removes repeats. The stay-level parameters belong to the shared rule signature and
 * are not read here.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
	/// <summary>
	/// Denne regelen bygger opp en liste over prosedyrekoder for DRG-gruppering for hver Episode.
	/// De prosedyrekodene som er registrert på Episoden legges til først, og deretter takstene fra Episodens Kontakt.
	/// </summary>
	public class EpisodeDRGGrupperingOppbyggingAvProsedyrekoderListe : RegelBase, IRegelOpphold
	{
		#region Public Methods

		public Guid Id =>new Guid("87FD2073-F704-47F5-9410-E31A32C274C7");

		public string Beskrivelse => "Regel for oppbygging av ProsedyrekodeListe for gruppering av Episoder";

		public DateTime GyldigFraDato => new DateTime(2017, 1, 1);

		public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

        public EpisodeDRGGrupperingOppbyggingAvProsedyrekoderListe() : base()
        {

        }

		/// <summary>
		/// Konstruksjon
		/// </summary>
		/// <param name="sekvensNummer"></param>
		public EpisodeDRGGrupperingOppbyggingAvProsedyrekoderListe(int sekvensNummer) : base(sekvensNummer)
		{
		}


		public void Utfør(List<Model.Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
		{
			foreach (var episode in episoder)
			{
				// The list is replaced rather than cleared, so running the rule again rebuilds it
				// instead of adding to earlier results.
				episode.DRGGrupperingProsedyrekodeListe = new List<string>();

                var prosedyrekodeListe = LagListeMedProsedyrekodeverdier(episode.Prosedyrer);

                var takstListe = new List<string>();
                // An episode without a contact contributes no takst numbers, only procedure codes.
                if (episode.Kontakt != null)
                {
                    takstListe = LagListeMedTakstverdier(episode.Kontakt.Takster);
                }

                episode.DRGGrupperingProsedyrekodeListe.AddRange(prosedyrekodeListe);
                // Procedure codes come before takst numbers, and repeats are removed only within
                // each part, so a value present in both appears twice.
                episode.DRGGrupperingProsedyrekodeListe.AddRange(takstListe);
            }
            		
		}

		/// <summary>
		/// Codes numbered below 3 come first, then the rest, each part sorted by code number over
		/// procedures taken in ProsedyreNr order. For example, codes A(1) and C(3) on procedure 1
		/// with B(1) and A(2) on procedure 2 give A, B, A, then C, which Distinct reduces to one
		/// each of A, B and C.
		/// </summary>
		private static IEnumerable<string> LagListeMedProsedyrekodeverdier(IReadOnlyCollection<Prosedyre> prosedyrer)
		{
			var verdiListe = new List<string>();

			if (prosedyrer == null || prosedyrer.Count == 0)
			{
				return verdiListe;
			}

			var p = prosedyrer.Where(p => p.Koder != null).ToList();
			if (!p.Any())
			{
				return verdiListe;
			}

			verdiListe = p
			.OrderBy(p => p.ProsedyreNr)
				.SelectMany(p => p.Koder)
				.Where(k => k.KodeNr < 3)
				.OrderBy(k => k.KodeNr)
				.Select(k => k.Verdi)
			.ToList();

			verdiListe.AddRange(
				p
				.OrderBy(p => p.ProsedyreNr)
				.SelectMany(p => p.Koder)
				.Where(k => k.KodeNr >= 3)
				.OrderBy(k => k.KodeNr)
				.Select(k => k.Verdi)
				);


			return verdiListe.Select(p=> p).Distinct().ToList();
		}

        private static List<string> LagListeMedTakstverdier(IReadOnlyCollection<Takst> takster)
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







    }
	#endregion

}

/*
 * Creates a særtjeneste for each episode whose procedures include either of the two dialysis codes
 * below. Each one is linked to its episode through an EpisodeSærtjenesteKobling of type 2 and
 * added to the shared list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
	public class SærtjenesteHjemmebasertDialyse_2020 : RegelBase, IRegelSærtjeneste
    {
		private const string HjemmebasertPeritonealdialyse = "A0093";
		private const string HjemmebasertHemodialyse = "A0094";
		
		public Guid Id => new Guid("B369E2AD-EE35-440E-B698-11789DEF6A55");

        public string Beskrivelse => "Regel for opprettelse av Særtjenester basert på Episoder som inneholder informasjon om hjemmebasert dialyse";

        public DateTime GyldigFraDato => new DateTime(2020, 01, 01);

        public DateTime GyldigTilDato => new DateTime(2020, 12, 31);

        public SærtjenesteHjemmebasertDialyse_2020()
        {
        }

        public SærtjenesteHjemmebasertDialyse_2020(int sekvensnummer) : base(sekvensnummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenester, List<Opphold> opphold, Konfigurasjon konfigurasjon, ILogger logger)
        {
			foreach (var e in episoder)
			{
				// Episodes without a procedure list are skipped. For the rest, the codes of all
				// procedures are flattened into one sequence of values.
				if (e.Prosedyrer != null)
				{
					var koder = e.Prosedyrer.SelectMany(p => p.Koder.Select(q => q.Verdi));
					// Any gives one særtjeneste per episode however many matching codes it has, so
					// an episode with both A0093 and A0094 still gets only one.
					if (koder.Any(p => p == HjemmebasertPeritonealdialyse || p == HjemmebasertHemodialyse))
					{
						var t = new Særtjeneste
						{
							Pasient = e.Pasient,
							STG = new STG()
						};

						var k = new EpisodeSærtjenesteKobling
						{
							Episode = e,
							Særtjenestetype = 2,
							Særtjeneste_Id = t.Id
						};

						// The link list is created on first use, so an episode that already has
						// links keeps them and gains one more.
						if (e.EpisodeSærtjenesteKoblinger == null)
						{
							e.EpisodeSærtjenesteKoblinger = new List<EpisodeSærtjenesteKobling>();
						}

						e.EpisodeSærtjenesteKoblinger.Add(k);

						særtjenester.Add(t);
					}
				}
			}
		}
    }
}

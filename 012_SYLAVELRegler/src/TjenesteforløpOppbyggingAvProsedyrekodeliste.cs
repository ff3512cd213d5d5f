/*
 * Builds a deduplicated procedure code list for each Tjenesteforløp by walking its links in
 * ascending Rangeringsverdi, so codes keep the order in which they first appear. A link with an
 * Opphold contributes DRGGrupperingProsedyrekodeListe; otherwise, a Særtjeneste contributes its
 * Prosedyrekoder. Any earlier list is replaced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
	public class TjenesteforløpOppbyggingAvProsedyrekodeliste : RegelBase, IRegelTjenesteForløp
	{


		public Guid Id
		{
			get
			{
				return new Guid("CA8E7400-9EBB-47FF-8002-E2B8CA4BF2CA");
			}
		}

		public string Beskrivelse
		{
			get
			{
				return "Regel for oppbygging av ProsedyrekodeListe for gruppering av Tjenesteforløp";
			}
		}

		public DateTime GyldigFraDato
		{
			get
			{
				return new DateTime(2020, 01, 01);
			}
		}

		public DateTime GyldigTilDato
		{
			get
			{
				return new DateTime(2099, 12, 31);
			}
		}


		public TjenesteforløpOppbyggingAvProsedyrekodeliste() : base() { }
		public TjenesteforløpOppbyggingAvProsedyrekodeliste(int sekvensNummer) : base(sekvensNummer) { }

		public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, List<Særtjeneste> særtjenester, List<Tjenesteforløp> tjenesteforløpListe, Konfigurasjon konfigurasjon, ILogger logger)
		{


			foreach (Tjenesteforløp tf in tjenesteforløpListe)
			{

				tf.TFGGrupperingProsedyrekodeListe = new List<string>();
				// Rangeringsverdi is the evaluation rank set during course construction, so this
				// order follows the events' input order.
				foreach (var k in tf.OppholdSærtjenesteTjenesteforløpKoblinger.OrderBy(x => x.Rangeringsverdi))
				{
					if (k.Opphold != null)
					{
						foreach (var p in k.Opphold.DRGGrupperingProsedyrekodeListe)
						{
							// A code already taken from an earlier link keeps its first position
							// and is skipped here.
							if (!tf.TFGGrupperingProsedyrekodeListe.Exists(x => x == p))
							{
								tf.TFGGrupperingProsedyrekodeListe.Add(p);
							}
						}



					}
					else if (k.Særtjeneste != null)
					{
						foreach (var p in k.Særtjeneste.Prosedyrekoder)
						{
							if (!tf.TFGGrupperingProsedyrekodeListe.Exists(x => x == p))
							{
								tf.TFGGrupperingProsedyrekodeListe.Add(p);
							}
						}

					}

				}
			}



		}
	}
}

/*
 * Turns each patient's linked Opphold and Særtjeneste records into input events for an
 * EOCResolver, runs it once per patient, and converts every returned EOC into a Tjenesteforløp
 * appended to tjenesteforløpListe. Links are grouped by Pasient.Nr, and each event gets an
 * evaluation rank from its position in the group. KoblingEventOppholdSærtjeneste remembers which
 * Opphold or Særtjeneste, and which rank, lies behind each event id. After resolution, the rule
 * type and number reported for each event are written onto link objects and appended to the source
 * record's EOCRegler string. The per-course counts are accumulated at the same time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
	/// <summary>
	/// Exposes its identity and validity window through the RegelBase overrides below; all the work
	/// happens in Utfør.
	/// </summary>
	public class TjenesteforløpKonstruksjon_2020 : RegelBase, IRegelTjenesteForløpKonstruksjon
	{
		public override Guid Id
		{
			get
			{
				return new Guid("6F1D757F-9E0A-463B-A38A-178321BF7616");
			}
		}

		public override string Beskrivelse
		{
			get
			{
				return "Regel for konstruksjon av Tjenesteforløp ";
			}
		}

		public override DateTime GyldigFraDato
		{
			get
			{
				return new DateTime(2020, 01, 01);
			}
		}

		public override DateTime GyldigTilDato
		{
			get
			{
				return new DateTime(2099, 12, 31);
			}
		}


		public TjenesteforløpKonstruksjon_2020() : base() { }
		public TjenesteforløpKonstruksjon_2020(int sekvensNummer) : base(sekvensNummer) { }

		public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, List<Særtjeneste> særtjenester, List<Tjenesteforløp> tjenesteforløpListe, List<TjenesteforløpPasientKobling> totalListe, Konfigurasjon konfigurasjon, ILogger logger)
		{
			// When no entry has the key "EOCConstructionTool", Value comes back as null, and the
			// check a few lines down turns that into an exception.
			EOCKomponent eocKomponent = EOCKomponent.EocKomponenter.FirstOrDefault(x => x.Key == "EOCConstructionTool").Value;

			// Id lookups over all records; ToDictionary throws if two Opphold, or two Særtjeneste,
			// share an Id. The linking loop further down fetches records through these lookups.
			var oppholdIdLookup = oppholdsListe.ToDictionary(x => x.Id, x => x);

			var særtjenesteIdLookup = særtjenester.ToDictionary(x => x.Id, x => x);

			if (eocKomponent == null) throw new Exception("Finner ikke EOCConstructionTool komponent for konstruksjon av tjenesteforløp");

			EOCConstructionTool.EOCResolver eocResolver = eocKomponent.EOCResolver;

			// Each patient is resolved independently, so the ranks, event code ids and event
			// lookup restart for every group.
			foreach (var pasientGrp in totalListe.GroupBy(p => p.Pasient.Nr))
			{

				//input for eoc construction tool
				List<EOCConstructionTool.EventData> eocConstructionInput = new List<EOCConstructionTool.EventData>();
				// Keyed by event id, which is the Opphold or Særtjeneste Id. If an Opphold and a
				// Særtjeneste in one patient group share an Id, Add throws.
				var eocConstructionInputEventDataLookup = new Dictionary<long, KoblingEventOppholdSærtjeneste>();
				// Counts events across the group in enumeration order. For example, links [Opphold
				// 10, Særtjeneste 7, Opphold 12] get ranks 1, 2 and 3. A link carrying both an
				// Opphold and a Særtjeneste yields two events, with the Opphold first.
				int evaluationRank = 0;
				// Numbers every code of every event in the patient group consecutively, starting
				// from 1.
				int eventCodeId = 0;
				foreach (var o in pasientGrp)
				{
					if (o.Opphold != null)
					{
						evaluationRank++;
						eocConstructionInputEventDataLookup.Add(o.Opphold.Id, new KoblingEventOppholdSærtjeneste(o.Opphold, null, evaluationRank));
						// An Opphold without UtDatoTid is treated as ending at its InnDatoTid, and
						// one without a DRG code gets the main code "NULL".
						EOCConstructionTool.EventData ed = new EOCConstructionTool.EventData() { EventId = o.Opphold.Id, EventEndDateTime = o.Opphold.UtDatoTid ?? o.Opphold.InnDatoTid, EventEvaluationRank = evaluationRank, EventMainCode = o.Opphold.DRGBeregningResultat?.DRG?.DRGKode ?? "NULL", EventCodes = new List<EOCConstructionTool.EventCode>(), EventStartDateTime = o.Opphold.InnDatoTid };

						if (o.Opphold.Prosedyrer != null)
						{
							foreach (Prosedyre p in o.Opphold.Prosedyrer)
							{
								foreach (Kode k in p.Koder)
								{
									EOCConstructionTool.EventCode ec = new EOCConstructionTool.EventCode() { EventCodeId = ++eventCodeId, EventId = ed.EventId, Code = k.Verdi };
									ed.EventCodes.Add(ec);
								}

							}
						}

						if (o.Opphold.Tilstander != null)
						{
							foreach (Tilstand t in o.Opphold.Tilstander)
							{
								foreach (Kode k in t.Koder)
								{
									EOCConstructionTool.EventCode ec = new EOCConstructionTool.EventCode() { EventCodeId = ++eventCodeId, EventId = ed.EventId, Code = k.Verdi };
									ed.EventCodes.Add(ec);
								}
							}
						}

						// Two codes come from the main diagnosis category: the value itself, and
						// "HDG_" plus its first two characters. For example, "05" gives both "05"
						// and "HDG_05".
						if (o.Opphold.DRGBeregningResultat != null && o.Opphold.DRGBeregningResultat.Hoveddiagnosekategori != null)
						{
							EOCConstructionTool.EventCode ec = new EOCConstructionTool.EventCode() { EventCodeId = ++eventCodeId, EventId = ed.EventId, Code = o.Opphold.DRGBeregningResultat.Hoveddiagnosekategori };
							ed.EventCodes.Add(ec);
						}

						if (o.Opphold.DRGBeregningResultat != null && o.Opphold.DRGBeregningResultat.Hoveddiagnosekategori != null)
						{
							EOCConstructionTool.EventCode ec = new EOCConstructionTool.EventCode() { EventCodeId = ++eventCodeId, EventId = ed.EventId, Code = "HDG_" + o.Opphold.DRGBeregningResultat.Hoveddiagnosekategori?.Substring(0, 2) };
							ed.EventCodes.Add(ec);
						}
						eocConstructionInput.Add(ed);
					}

					if (o.Særtjeneste != null)
					{
						evaluationRank++;
						eocConstructionInputEventDataLookup.Add(o.Særtjeneste.Id, new KoblingEventOppholdSærtjeneste(null, o.Særtjeneste, evaluationRank));
						// Særtjeneste events take their period dates directly and use STG.STGKode
						// as the main code.
						EOCConstructionTool.EventData ed = new EOCConstructionTool.EventData() { EventId = o.Særtjeneste.Id, EventEndDateTime = o.Særtjeneste.PeriodeTilDato, EventEvaluationRank = evaluationRank, EventCodes = new List<EOCConstructionTool.EventCode>(), EventMainCode = o.Særtjeneste.STG.STGKode, EventStartDateTime = o.Særtjeneste.PeriodeFraDato };

						// Each Kodepar becomes one code built from D, then "," and M when M is
						// non-empty. D "A" with M "B" gives "A,B", and M alone gives ",B". With
						// both empty, Code stays null.
						foreach (Kodepar kp in o.Særtjeneste.TilstandsKoder)
						{
							EOCConstructionTool.EventCode ec = new EOCConstructionTool.EventCode() { EventCodeId = ++eventCodeId, EventId = ed.EventId };
							if (kp.D != "")
							{ ec.Code += kp.D; }
							if (kp.M != "")
							{ ec.Code += "," + kp.M; }
							ed.EventCodes.Add(ec);
						}

						foreach (string k in o.Særtjeneste.Prosedyrekoder)
						{
							EOCConstructionTool.EventCode ec = new EOCConstructionTool.EventCode() { EventCodeId = ++eventCodeId, EventId = ed.EventId, Code = k };
							ed.EventCodes.Add(ec);
						}

						// Same pair of category codes as for Opphold: the full value and its
						// "HDG_" two-character form.
						if (o.Særtjeneste.DRGBeregningResultat != null && o.Særtjeneste.DRGBeregningResultat.Hoveddiagnosekategori != null)
						{
							EOCConstructionTool.EventCode ec = new EOCConstructionTool.EventCode() { EventCodeId = ++eventCodeId, EventId = ed.EventId, Code = o.Særtjeneste.DRGBeregningResultat.Hoveddiagnosekategori };
							ed.EventCodes.Add(ec);
						}

						if (o.Særtjeneste.DRGBeregningResultat != null && o.Særtjeneste.DRGBeregningResultat.Hoveddiagnosekategori != null)
						{
							EOCConstructionTool.EventCode ec = new EOCConstructionTool.EventCode() { EventCodeId = ++eventCodeId, EventId = ed.EventId, Code = "HDG_" + o.Særtjeneste.DRGBeregningResultat.Hoveddiagnosekategori.Substring(0, 2) };
							ed.EventCodes.Add(ec);
						}


						eocConstructionInput.Add(ed);
					}


				}


				// eoc reslut
				// This is where the rules is applyed and EOC's are created
				EOCConstructionTool.EOCResult eocResult = eocResolver.Execute(eocConstructionInput);

				// Maps each event id to the rule that placed it in an EOC; ToDictionary throws if
				// the resolver reports one event twice.
				var eocAndEventCombination = eocResult.EOCAndEventCombinationList.ToDictionary(e => e.Value.EventId, e => e.Value);



				foreach (var eoc in eocResult.EOCList)
				{
					// The first event id of the EOC decides the triggering record. Only one of
					// UtløsendeOpphold and UtløsendeSærtjeneste is set, because each lookup entry
					// holds just one of them. The counts start at zero and rise once per linked
					// event below.
					Tjenesteforløp tilstandsutløserOpphold = new Tjenesteforløp()
					{
						Pasient = pasientGrp.FirstOrDefault().Pasient,
						SluttDato = eoc.Value.EOCEndDate,
						StartDato = eoc.Value.EOCStartDate,
						Periodenummer = eoc.Value.EOCUnitNumber,
						Periodetype = PeriodeTypeEngelskTilNorsk(eoc.Value.EOCUnitType),
						År = eoc.Value.Year,
						KodeUtløsendeHendelse = eoc.Value.EOCMainEventCode,
						IdUtløsendeOpphold = eocConstructionInputEventDataLookup[eoc.Value.EventIds.First()].Opphold?.Id,
						IdUtløsendeSærtjeneste = eocConstructionInputEventDataLookup[eoc.Value.EventIds.First()].Særtjeneste?.Id,
						UtløsendeOpphold = eocConstructionInputEventDataLookup[eoc.Value.EventIds.First()].Opphold,
						UtløsendeSærtjeneste = eocConstructionInputEventDataLookup[eoc.Value.EventIds.First()].Særtjeneste,
						AntallOpphold = 0,
						AntallSærtjenester = 0,
						AntallOppholdISF = 0,
						AntallSærtjenesterISF = 0,

					};

					foreach (long eventId in eoc.Value.EventIds)
					{

						KoblingEventOppholdSærtjeneste kobling = eocConstructionInputEventDataLookup[eventId];
						if (kobling != null)
						{
							OppholdSærtjenesteTjenesteforløpKobling oppholdSærtjenesteTjenesteforløpKobling = new OppholdSærtjenesteTjenesteforløpKobling();

							if (kobling.Opphold?.Id != null)
							{
								Opphold opphold = oppholdIdLookup[kobling.Opphold.Id];
								oppholdSærtjenesteTjenesteforløpKobling.Opphold = opphold;
								oppholdSærtjenesteTjenesteforløpKobling.Id = opphold.Id;
								// EOCRegler accumulates across EOCs. An inclusion under rule 12
								// appends "I12,", so a record touched twice can end up like
								// "I12,T3,". Other rule types append only the number and a comma.
								if (eocAndEventCombination[eventId].RuleType == "InclusionRule")
								{
									oppholdSærtjenesteTjenesteforløpKobling.Regeltype = "I";
									oppholdIdLookup[kobling.Opphold.Id].EOCRegler += "I";
								}
								else if (eocAndEventCombination[eventId].RuleType == "TriggerRule")
								{
									oppholdSærtjenesteTjenesteforløpKobling.Regeltype = "T";
									oppholdIdLookup[kobling.Opphold.Id].EOCRegler += "T";
								}
								else
								{ oppholdSærtjenesteTjenesteforløpKobling.Regeltype = null; }

								oppholdSærtjenesteTjenesteforløpKobling.Regelnummer = eocAndEventCombination[eventId].RuleNumber;
								oppholdIdLookup[kobling.Opphold.Id].EOCRegler += eocAndEventCombination[eventId].RuleNumber.ToString() + ",";
								if (opphold != null) { opphold.TjenesteforløpId = tilstandsutløserOpphold.Id; }

								tilstandsutløserOpphold.Opphold.Add(opphold);
								// Poeng.ErTellendeISFOpphold decides whether the stay also counts
								// toward AntallOppholdISF, while AntallOpphold counts every linked
								// Opphold.
								if (oppholdSærtjenesteTjenesteforløpKobling.Opphold.Poeng.ErTellendeISFOpphold)
								{
									tilstandsutløserOpphold.AntallOppholdISF = tilstandsutløserOpphold.AntallOppholdISF + 1;
								}
								tilstandsutløserOpphold.AntallOpphold = tilstandsutløserOpphold.AntallOpphold + 1;
							}

							if (kobling.Særtjeneste?.Id != null)
							{
								Særtjeneste særTjeneste = særtjenesteIdLookup[kobling.Særtjeneste.Id];
								oppholdSærtjenesteTjenesteforløpKobling.Særtjeneste = særTjeneste;
								oppholdSærtjenesteTjenesteforløpKobling.Id = særTjeneste.Id;
								// Mirrors the Opphold branch: an "I" or "T" prefix, then the rule
								// number and a comma on EOCRegler.
								if (eocAndEventCombination[eventId].RuleType == "InclusionRule")
								{
									oppholdSærtjenesteTjenesteforløpKobling.Regeltype = "I";
									særtjenesteIdLookup[kobling.Særtjeneste.Id].EOCRegler += "I";
								}
								else if (eocAndEventCombination[eventId].RuleType == "TriggerRule")
								{
									oppholdSærtjenesteTjenesteforløpKobling.Regeltype = "T";
									særtjenesteIdLookup[kobling.Særtjeneste.Id].EOCRegler += "T";
								}
								else
								{ oppholdSærtjenesteTjenesteforløpKobling.Regeltype = null; }

								oppholdSærtjenesteTjenesteforløpKobling.Regelnummer = eocAndEventCombination[eventId].RuleNumber;
								særTjeneste.EOCRegler += eocAndEventCombination[eventId].RuleNumber.ToString() + ",";
								if (særTjeneste != null) { særTjeneste.Tjenesteforløp.Id = tilstandsutløserOpphold.Id; }

								tilstandsutløserOpphold.Særtjenester.Add(særTjeneste);
								// ErTellendeISFSærtjeneste gates AntallSærtjenesterISF, while
								// AntallSærtjenester counts every linked Særtjeneste.
								if (oppholdSærtjenesteTjenesteforløpKobling.Særtjeneste.ErTellendeISFSærtjeneste)
								{
									tilstandsutløserOpphold.AntallSærtjenesterISF = tilstandsutløserOpphold.AntallSærtjenesterISF + 1;
								}
								tilstandsutløserOpphold.AntallSærtjenester = tilstandsutløserOpphold.AntallSærtjenester + 1;
							}
							// Carries the evaluation rank forward;
							// TjenesteforløpOppbyggingAvProsedyrekodeliste sorts the links by it.
							oppholdSærtjenesteTjenesteforløpKobling.Rangeringsverdi = kobling.Rangeringsverdi;
							oppholdSærtjenesteTjenesteforløpKobling.Tjenesteforløp = tilstandsutløserOpphold;
							tilstandsutløserOpphold.OppholdSærtjenesteTjenesteforløpKoblinger.Add(oppholdSærtjenesteTjenesteforløpKobling);
						}

					}

					// One course is added per EOC per patient; tjenesteforløpListe is only
					// appended to here.
					tjenesteforløpListe.Add(tilstandsutløserOpphold);
				}
			}
			særtjenester = særtjenesteIdLookup.Values.ToList();
			oppholdsListe = oppholdIdLookup.Values.ToList();

		}

		/// <summary>
		/// Translates the resolver's period type case-insensitively, so "MONTH" becomes "Måned".
		/// Unknown values pass through unchanged, and a null value throws on ToLowerInvariant.
		/// </summary>
		private string PeriodeTypeEngelskTilNorsk(string eocPeriodType)
		{
			switch (eocPeriodType.ToLowerInvariant())
			{
				case "year": return "År";

				case "month": return "Måned";

				case "tertile": return "Tertial";

				case "open": return "Åpen";

				default: return eocPeriodType;

			}
		}



	}



	/// <summary>
	/// Koblingstype for intern kob some skal brukes for å kunne opprette koblinger mellom Opphold og særtjenester 
	/// mot Tjenesteforløp etetr EOC konstruksjon
	/// </summary>
	internal class KoblingEventOppholdSærtjeneste
	{
		public Opphold Opphold
		{ get; set; }
		public Særtjeneste Særtjeneste
		{ get; set; }
		/// <summary>
		/// Evaluation rank of the event within its patient group; it is copied to each link's
		/// Rangeringsverdi.
		/// </summary>
		public int Rangeringsverdi
		{ get; set; }

		/// <summary>
		/// Callers in Utfør pass exactly one of opphold and særtjeneste, and the other is null.
		/// </summary>
		public KoblingEventOppholdSærtjeneste(Opphold opphold, Særtjeneste særtjeneste, int rangeringsVerdi)
		{
			Opphold = opphold;
			Særtjeneste = særtjeneste;
			Rangeringsverdi = rangeringsVerdi;
		}

	}

}

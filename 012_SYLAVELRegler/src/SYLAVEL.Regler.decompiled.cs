/*
 * Five rule classes each expose an Id, a description and a validity window, plus an Utfør method
 * that writes derived values onto the episodes, stays or Særtjeneste items it is given. The
 * episode rules set a DRG termination mode and whether an ISF-approved unit is attached, and the
 * stay rule computes length of stay in 24-hour periods. The first Særtjeneste rule copies the STG,
 * reporting unit, patient and period data from each linked episode. The second reads the
 * Periodetype, Periodenummer and period dates the first one writes, so it must run after it to see
 * them. The closing interface extends the usual Utfør signature with a DRGKomponent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Versioning;
using SYLAVEL.Logg;
using SYLAVEL.Modell;
using SYLAVEL.Modell.Konfigurasjon;

namespace SYLAVEL.Regler;

public class EpisodeDRGGrupperingAvslutningsmåte_2026 : RegelBase, IRegelOpphold, IRegel
{
	public Guid Id => new Guid("F9FCB4D3-ABED-4F0C-9722-BC8785A5008E");

	public string Beskrivelse => "Regel for beregning av episodens avslutingsmåte for DRG-grupperingsformål";

	public DateTime GyldigFraDato => new DateTime(2026, 1, 1);

	public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

	public EpisodeDRGGrupperingAvslutningsmåte_2026()
	{
	}

	public EpisodeDRGGrupperingAvslutningsmåte_2026(int sekvensNummer)
		: base(sekvensNummer)
	{
	}

	public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ISylavelLogger logger)
	{
		// A missing (null) parameter in the user configuration counts as false.
		bool value = konfigurasjon.Brukerkonfigurasjon.Parametere.InnsettUtDatoTid ?? false;
		foreach (Episode episode in episoder)
		{
			bool harUtDatoTidInnsatt = episode.Resultat.HarUtDatoTidInnsattAvSYLAVEL;
			episode.Resultat.DRGGrupperingAvslutningsmåte = BestemAvslutningsmåte(episode, value, harUtDatoTidInnsatt);
		}
	}

	private static string BestemAvslutningsmåte(Episode episode, bool brukerInnsettUtDatoTid, bool harUtDatoTidInnsatt)
	{
		// An episode with no UtTilstand gets no mode unless the configuration allows insertion and
		// this episode really had its out date inserted. For example, with the flag true but
		// nothing inserted, the method returns null.
		if (!episode.UtTilstand.HasValue && (!brukerInnsettUtDatoTid || !harUtDatoTidInnsatt))
		{
			return null;
		}
		// UtTilstand values 2 and 3 take priority over TilSted, so they give this result whatever
		// TilSted holds.
		if (episode.UtTilstand == 2 || episode.UtTilstand == 3)
		{
			return Konstanter.DRGAvslutningsmåteDød;
		}
		// This uses the same null rule as for UtTilstand, now applied to TilSted. When both flags
		// hold, a null TilSted falls through to ErVideresendt and gives the Levende result.
		if (!episode.TilSted.HasValue && (!brukerInnsettUtDatoTid || !harUtDatoTidInnsatt))
		{
			return null;
		}
		if (!ErVideresendt(episode.TilSted))
		{
			return Konstanter.DRGAvslutningsmåteLevende;
		}
		return Konstanter.DRGAvslutningsmåteVideresent;
	}

	/// <summary>
	/// Returns true only for 3, 5 or 99. A null value matches none of them and yields false.
	/// </summary>
	private static bool ErVideresendt(int? tilSted)
	{
		if (tilSted != 3 && tilSted != 5)
		{
			return tilSted == 99;
		}
		return true;
	}
}
public class EpisodeErUtførtAvISFGodkjentAvdeling_2026 : RegelBase, IRegelOpphold, IRegel
{
	private const int ISFGodkjentEnhetJa = 1;

	public Guid Id => new Guid("C1DCD2A5-A62D-4AEA-835B-F6E8FEF58FE1");

	public string Beskrivelse => "Regel for evaluering av hvorvidt en episode er knyttet til godkjent avdeling for ISF";

	public DateTime GyldigFraDato => new DateTime(2026, 1, 1);

	public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

	public EpisodeErUtførtAvISFGodkjentAvdeling_2026()
	{
	}

	public EpisodeErUtførtAvISFGodkjentAvdeling_2026(int sekvensNummer)
		: base(sekvensNummer)
	{
	}

	public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ISylavelLogger logger)
	{
		foreach (Episode item in episoder)
		{
			// The flag is reset first so a value left from an earlier run cannot persist. An
			// episode with null Enheter keeps false.
			item.Resultat.ErUtførtAvISFGodkjentAvdeling = false;
			if (item.Enheter == null)
			{
				continue;
			}
			// The flag ends up true if at least one unit of Type 7 or 8 has ISFRefusjon equal to
			// 1.
			foreach (Enhet item2 in item.Enheter.Where((Enhet enhet) => enhet.Type == 7 || enhet.Type == 8).Where((Enhet enhet) => enhet.ISFRefusjon.HasValue && enhet.ISFRefusjon == 1))
			{
				item.Resultat.ErUtførtAvISFGodkjentAvdeling = true;
			}
		}
	}
}
public class OppholdLOS24TimersPerioder_2026 : RegelBase, IRegelOpphold, IRegel
{
	public Guid Id => new Guid("5398A0D2-DF06-4A05-AFE5-4E2F29AEF047");

	public string Beskrivelse => "Regel om beregning av LOS24TimersPerioder for aktivitetsmål";

	public DateTime GyldigFraDato => new DateTime(2026, 1, 1);

	public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

	public OppholdLOS24TimersPerioder_2026()
	{
	}

	public OppholdLOS24TimersPerioder_2026(int sekvensNummer)
		: base(sekvensNummer)
	{
	}

	public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ISylavelLogger logger)
	{
		foreach (Opphold opphold in oppholdsListe)
		{
			// The `== true` checks treat a null flag as not inserted.
			if (opphold.HarInnDatoTidInnsattAvSYLAVEL == true || opphold.HarUtDatoTidInnsattAvSYLAVEL == true)
			{
				if (!opphold.InnDatoTidInnsattAvSYLAVEL.HasValue || !opphold.UtDatoTidInnsattAvSYLAVEL.HasValue)
				{
					SetLOS24TimersPerioderForAktivitetsmålNull(opphold);
					continue;
				}
				// The span is divided by 86400 seconds. For example, 08:00 on one day to 20:00 the
				// next is 129600 seconds, giving 1.5.
				opphold.LOS24TimersPerioderForAktivitetsmål = (decimal)((opphold.UtDatoTidInnsattAvSYLAVEL.Value - opphold.InnDatoTidInnsattAvSYLAVEL.Value).TotalSeconds / 86400d);
				decimal? perioder = opphold.LOS24TimersPerioderForAktivitetsmål;
				decimal nullverdi = default(decimal);
				// A negative span, where the out time is earlier than the in time, is cleared to
				// null instead of being stored.
				if (!(perioder >= nullverdi & perioder.HasValue))
				{
					SetLOS24TimersPerioderForAktivitetsmålNull(opphold);
				}
			}
			else
			{
				// Stays without inserted times reuse the value already computed for point
				// calculation, including null.
				opphold.LOS24TimersPerioderForAktivitetsmål = opphold.LOS24TimersperioderForPoengberegning;
			}
		}
	}

	private static void SetLOS24TimersPerioderForAktivitetsmålNull(Opphold opphold)
	{
		opphold.LOS24TimersPerioderForAktivitetsmål = null;
	}
}
public class SærtjenesteEgenskapstilordning_2026 : RegelBase, IRegelSærtjeneste, IRegel
{
	public Guid Id => new Guid("7539CF2C-B550-496F-9C02-4952B10CAF95");

	public string Beskrivelse => "Regel for egenskapstilordning til Særtjenester";

	public DateTime GyldigFraDato => new DateTime(2026, 1, 1);

	public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

	public SærtjenesteEgenskapstilordning_2026()
	{
	}

	public SærtjenesteEgenskapstilordning_2026(int sekvensnummer)
		: base(sekvensnummer)
	{
	}

	public void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenester, List<Opphold> oppholdListe, Konfigurasjon konfigurasjon, ISylavelLogger logger)
	{
		// Only episodes with a non-null link list are indexed. ToDictionary throws if two such
		// episodes share an Id.
		Dictionary<long, Episode> episodeDictionary = (from x in episoder
			where x.EpisodeSærtjenesteKoblinger != null
			select x).ToDictionary((Episode x) => x.Id, (Episode x) => x);
		Dictionary<long, SærtjenesteEpisodeHolder> koblingsDictionary = SærtjenesteEpisodeHolder.LageKoblingsDictionary(episodeDictionary);
		foreach (Særtjeneste item in særtjenester)
		{
			// A Særtjeneste is updated only if its Id maps to a holder and that holder's EpisodeId
			// is among the indexed episodes. Any other Særtjeneste is left untouched.
			if (koblingsDictionary.TryGetValue(((OppholdSærtjenesteBase)item).Id, out var holder) && episodeDictionary.TryGetValue(holder.EpisodeId, out var episode))
			{
				OppdaterSærtjeneste(item, episode, konfigurasjon, logger);
			}
		}
		episodeDictionary.Clear();
		koblingsDictionary.Clear();
	}

	private static void OppdaterSærtjeneste(Særtjeneste særtjeneste, Episode episode, Konfigurasjon konfigurasjon, ISylavelLogger logger)
	{
		// If the code is not found, the current STG and Periodetype stay as they are and only an
		// info line is logged. The episode fields below are still copied.
		STG stg = konfigurasjon.Brukerkonfigurasjon.FinnSTG(særtjeneste.STG.STGKode);
		if (stg == null)
		{
			logger.Info("Finner ikke STG kode: " + særtjeneste.STG.STGKode + " - Episode: " + episode.EpisodeId);
		}
		else
		{
			særtjeneste.STG = stg;
			særtjeneste.Periodetype = stg.Periode;
		}
		særtjeneste.Rapporteringsenhet = episode.Rapporteringsenhet;
		særtjeneste.ErPasientBosattINorge = episode.Resultat.ErPasientBosattINorge;
		særtjeneste.Kommunenummer = episode.FolkeregistrertKommune;
		særtjeneste.TriggerDato = episode.UtDatoTid;
		særtjeneste.EpisodeInnDatoTid = episode.InnDatoTid;
		// Either condition can set ErGyldigEnhetForISF to true, but neither sets it to false, so
		// an earlier true value survives.
		if (episode.Debitor == 70)
		{
			særtjeneste.ErGyldigEnhetForISF = true;
		}
		// The check succeeds when any configured combination has the episode's reporting unit
		// number as its Organisasjonsnummer.
		if (konfigurasjon.Brukerkonfigurasjon.EnhetOgDRGKombinasjoner.Where((EnhetOgDRGKombinasjoner e) => e.Organisasjonsnummer == episode.Rapporteringsenhet.Rapporteringsenhetsnummer).ToList().Any((EnhetOgDRGKombinasjoner p) => p.Organisasjonsnummer == episode.Rapporteringsenhet.Rapporteringsenhetsnummer))
		{
			særtjeneste.ErGyldigEnhetForISF = true;
		}
		// The period is anchored on the out date when present, otherwise on the in date. Period
		// number, start and end all use this one date.
		DateTime periodeDato = ((!episode.UtDatoTid.HasValue) ? episode.InnDatoTid : episode.UtDatoTid.Value);
		særtjeneste.Periodenummer = SærtjenesteUtil.FinnSærtjenestePeriode(periodeDato, særtjeneste.Periodetype);
		særtjeneste.PeriodeFraDato = SærtjenesteUtil.FinnSærtjenesteFraDato(episode.InnDatoTid, periodeDato, særtjeneste.Periodetype);
		særtjeneste.PeriodeTilDato = SærtjenesteUtil.FinnSærtjenesteTilDato(episode.InnDatoTid, periodeDato, særtjeneste.Periodetype);
	}
}
public class SærtjenesteErTellendeSærtjenesteInnenPeriode_2026 : RegelBase, IRegelSærtjeneste, IRegel
{
	public Guid Id => new Guid("5A3B3DCF-BEC6-42E4-BB22-97F7DFE51F36");

	public string Beskrivelse => "Regel for å avgjøre hvilke Særtjenester som er tellende innen ulike perioder";

	public DateTime GyldigFraDato => new DateTime(2026, 1, 1);

	public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

	public SærtjenesteErTellendeSærtjenesteInnenPeriode_2026()
	{
	}

	public SærtjenesteErTellendeSærtjenesteInnenPeriode_2026(int sekvensnummer)
		: base(sekvensnummer)
	{
	}

	public void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenester, List<Opphold> oppholdListe, Konfigurasjon konfigurasjon, ISylavelLogger logger)
	{
		DateTime gyldigFraDato = konfigurasjon.Brukerkonfigurasjon.Parametere.GyldigPeriodeForISFFraDato;
		DateTime gyldigTilDato = konfigurasjon.Brukerkonfigurasjon.Parametere.GyldigPeriodeForISFTilDato;
		// Each group holds one patient's Særtjeneste items for a single STG group code, period
		// type and period number. At most one item per group becomes counting.
		foreach (IGrouping<(string, int, string, int?), Særtjeneste> item in særtjenester.GroupBy((Særtjeneste s) => (Pasient: s.Pasient.Nr, STGGruppe: s.STG.STGGruppeKode, Periodetype: s.Periodetype, Periodenummer: s.Periodenummer)))
		{
			// A candidate must have its trigger date, or else its episode in date, inside its own
			// period and inside the configured ISF window. The winner has the highest basispoeng,
			// then the earliest date, then the lowest Id. If no item qualifies, FirstOrDefault
			// returns a default tuple whose Særtjeneste is null.
			Særtjeneste særtjeneste = (from s in item
				select (Særtjeneste: s, TriggerDato: s.TriggerDato ?? s.EpisodeInnDatoTid ?? DateTime.MaxValue) into x
				where x.TriggerDato.Date >= x.Særtjeneste.PeriodeFraDato.Date && x.TriggerDato.Date <= x.Særtjeneste.PeriodeTilDato.Date && x.TriggerDato.Date >= gyldigFraDato.Date && x.TriggerDato.Date <= gyldigTilDato.Date
				orderby x.Særtjeneste.STG.STGBasispoeng descending, x.TriggerDato, ((OppholdSærtjenesteBase)x.Særtjeneste).Id
				select x).ToList().FirstOrDefault().Særtjeneste;
			foreach (Særtjeneste item2 in item)
			{
				// This is a reference comparison, so every item in the group is set, and all
				// become false when no winner was found.
				item2.ErTellendeSærtjenesteInnenPeriode = (object)item2 == særtjeneste;
			}
		}
	}
}
/// <summary>
/// Rules implementing this interface receive the same lists as stay rules, plus a DRGKomponent.
/// </summary>
public interface IRegelDrgBeregning : IRegel
{
	void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ISylavelLogger logger, DRGKomponent drgKomponent);
}

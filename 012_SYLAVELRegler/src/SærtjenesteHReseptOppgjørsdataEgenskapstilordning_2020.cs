/*
 * Fills in the derived properties of each særtjeneste that is linked to an HResept settlement
 * record: its STG and period type from the user configuration, reporting unit, municipality,
 * residence flag, trigger date and period. Records are matched through the Særtjeneste_Id of the
 * first link in their EpisodeSærtjenesteKoblinger. Records without links are ignored, and
 * særtjenester without a matching record are left untouched. The STG lookup uses the STGKode
 * already on the særtjeneste, which the grouping rule sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
	public class SærtjenesteHReseptOppgjørsdataEgenskapstilordning_2020 : RegelBase, IRegelSærtjenesteHReseptOppgjørsdata
    {
		public Guid Id => new Guid("E6615FBA-CDE3-4B91-8049-83B09866D907");

        public string Beskrivelse => "Regel for egenskapstilordning til Særtjenester basert på HReseptOppgjørsdata";

        public DateTime GyldigFraDato => new DateTime(2020, 01, 01);

        public DateTime GyldigTilDato => new DateTime(2024, 12, 31);

		public SærtjenesteHReseptOppgjørsdataEgenskapstilordning_2020()
        {
        }

        public SærtjenesteHReseptOppgjørsdataEgenskapstilordning_2020(int sekvensnummer) : base(sekvensnummer)
        {
        }

        public void Utfør(List<Særtjeneste> særtjenester, List<HReseptOppgjørsdata> hReseptOppgjørsdataListe, Konfigurasjon konfigurasjon, ILogger logger)
		{
			// ToDictionary throws if two records name the same Særtjeneste_Id in their first link,
			// and indexing [0] throws on an empty link list.
			var hReseptOppgjørsdataDict = hReseptOppgjørsdataListe
				.Where(h => h.EpisodeSærtjenesteKoblinger != null)
				.ToDictionary(x => x.EpisodeSærtjenesteKoblinger[0].Særtjeneste_Id, x => x);

			særtjenester.ForEach(særtjeneste =>
			{
				if (!hReseptOppgjørsdataDict.TryGetValue(særtjeneste.Id, out var hResept))
					return;

				var stg = konfigurasjon.Brukerkonfigurasjon.FinnSTG(særtjeneste.STG.STGKode);

				if(stg == null)
				{
					logger.Info($"Finner ikke STG kode: {særtjeneste.STG.STGKode} - HReseptOppgjørsdata: {hResept.Id} ");
				}

				// When the lookup found nothing, STG and Periodetype both become null here after
				// the info log.
				særtjeneste.STG = stg;
				særtjeneste.Periodetype = stg?.Periode;
				særtjeneste.Rapporteringsenhet = hResept.Rapporteringsenhet;
				særtjeneste.Kommunenummer = hResept.Kommunenr;
				særtjeneste.ErPasientBosattINorge = ErPasientBosattINorgeEtterStatistikkDato(hResept, konfigurasjon);
				særtjeneste.TriggerDato = hResept.Utleveringsdato;
				// Utleveringsdato is passed as both start and end, so the period number, from-date
				// and to-date all come from the single delivery day.
				særtjeneste.Periodenummer = SærtjenesteUtil.FinnSærtjenestePeriode(hResept.Utleveringsdato, hResept.Utleveringsdato, særtjeneste.Periodetype);
				særtjeneste.PeriodeFraDato = SærtjenesteUtil.FinnSærtjenesteFraDato(hResept.Utleveringsdato, hResept.Utleveringsdato, særtjeneste.Periodetype);
				særtjeneste.PeriodeTilDato = SærtjenesteUtil.FinnSærtjenesteTilDato(hResept.Utleveringsdato, hResept.Utleveringsdato, særtjeneste.Periodetype);
			});
			
			hReseptOppgjørsdataDict.Clear();
		}
				
		/// <summary>
		/// Returns true only when KommuneListe holds an entry with the record's Kommunenr whose
		/// validity range includes the delivery day, with both ends inclusive. Comparing against
		/// .Date drops the time of day, so a delivery late on a range's last day still matches.
		/// </summary>
		private bool ErPasientBosattINorgeEtterStatistikkDato(HReseptOppgjørsdata hResept, Konfigurasjon konfigurasjon)
		{
			var utlevDato = hResept.Utleveringsdato.Date;

			var statistikkKommune = konfigurasjon.Brukerkonfigurasjon.KommuneListe
				.FirstOrDefault(p => p.Nummer == hResept.Kommunenr && p.GyldigFraDato <= utlevDato && p.GyldigTilDato >= utlevDato);

			if(statistikkKommune == null)
			{
				return false;
			}

			return true;
		}
	}
}

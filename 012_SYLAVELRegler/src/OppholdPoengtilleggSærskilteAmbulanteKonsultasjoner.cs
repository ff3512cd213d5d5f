/*
 * Sets a point supplement on each stay when any of its takst numbers or procedure code values is
 * listed under the exception type for special outpatient consultations; otherwise the supplement
 * is 0. The matching codes are filtered from the configuration once, before the loop over stays.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
	public class OppholdPoengtilleggSærskilteAmbulanteKonsultasjoner : RegelBase, IRegelOpphold
	{
		#region Public Methods

		public Guid Id => new Guid("E402D056-DD14-4CBB-8741-9786BDAD29E6");

		public string Beskrivelse => "Regel for beregning av poengtillegg for særskilte ambulante konsultasjoner";

		public DateTime GyldigFraDato => new DateTime(2017, 1, 1);

		public DateTime GyldigTilDato => new DateTime(2019, 12, 31);

        public OppholdPoengtilleggSærskilteAmbulanteKonsultasjoner() : base()
        {

        }

		/// <summary>
		/// Konstruksjon
		/// </summary>
		/// <param name="sekvensNummer"></param>
		public OppholdPoengtilleggSærskilteAmbulanteKonsultasjoner(int sekvensNummer) : base(sekvensNummer)
		{
		}

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
		{
			var kodeUnntaksliste = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe
				.Where(x => x.Unntakstype == "Koder som reflekterer særskilt ambulant konsultasjon").ToList();

			foreach (var opphold in oppholdsListe)
			{
				// Resetting first means a stay that no longer matches does not keep a value from
				// an earlier run.
				opphold.Poeng.PoengtilleggSærskiltAmbulantKonsultasjon = 0;

				bool takstPåKodeliste = opphold.Takster.Any(k => kodeUnntaksliste.Any(u=>k.Takstnummer==u.Kode));
				bool prosedyrePåKodeliste = opphold.Prosedyrer.Any(k => kodeUnntaksliste.Any(u => k.Koder.Any(p => p.Verdi == u.Kode)));

				if (takstPåKodeliste || prosedyrePåKodeliste)
				{
					// The amount comes from configuration, so every matching stay gets the same
					// supplement however many of its codes match.
					opphold.Poeng.PoengtilleggSærskiltAmbulantKonsultasjon = konfigurasjon.Brukerkonfigurasjon.Parametere.SærskiltAmbulantKonsultasjon_Poengtillegg;
				}
			}
		}
		#endregion
	}
}

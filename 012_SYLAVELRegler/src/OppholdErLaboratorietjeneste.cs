/*
 * Copies the laboratory-service flag from each stay's main episode result onto the stay.
 */
using System;
using System.Collections.Generic;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Logg;

namespace SYLAVEL.Regler
{
	public class OppholdErLaboratorietjeneste: RegelBase, IRegelOpphold
	{
		public Guid Id => new Guid("DDE12780-D414-46C0-922D-05B268545B67");

		public string Beskrivelse => "Regel for evaluering av om et opphold hovedsakelig representerer en laboratorietjeneste";

		public DateTime GyldigFraDato => new DateTime(2014, 1, 1);

		public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

		public OppholdErLaboratorietjeneste()
		{
		}

		public OppholdErLaboratorietjeneste(int sekvensNummer) : base(sekvensNummer)
		{
		}

		public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
		{
			foreach (var opphold in oppholdsListe)
			{
				// Every stay needs a non-null Hovedepisode; a null here throws
				// NullReferenceException and stops the loop.
				opphold.ErLaboratorietjeneste = opphold.Hovedepisode.Resultat.ErLaboratorietjeneste;
			}
		}
	}
}

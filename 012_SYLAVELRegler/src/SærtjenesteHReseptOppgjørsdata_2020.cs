/*
 * Creates one særtjeneste per HResept settlement record, with the record's patient and an empty
 * STG. It links the two through an EpisodeSærtjenesteKobling of type 5 that carries the new
 * særtjeneste's Id. The other HResept rules find their særtjeneste through the first link on each
 * record.
 */
using System;
using System.Collections.Generic;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
	public class SærtjenesteHReseptOppgjørsdata_2020 : RegelBase, IRegelSærtjenesteHReseptOppgjørsdata
    {
		public Guid Id => new Guid("D58DE16D-FDEC-47D7-8214-20C3C839D968");

        public string Beskrivelse => "Regel for opprettelse av Særtjenester basert på HReseptOppgjørsdata";

        public DateTime GyldigFraDato => new DateTime(2020, 01, 01);

        public DateTime GyldigTilDato => new DateTime(2021, 12, 31);

		public SærtjenesteHReseptOppgjørsdata_2020()
        {
        }

        public SærtjenesteHReseptOppgjørsdata_2020(int sekvensnummer) : base(sekvensnummer)
        {
        }

        public void Utfør(List<Særtjeneste> særtjenester, List<HReseptOppgjørsdata> hReseptOppgjørsdataListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
			foreach(var hResept in hReseptOppgjørsdataListe)
			{
				var t = new Særtjeneste
				{
					Pasient = hResept.Pasient,
					STG = new STG()
				};

				// t.Id is read right after construction, so the link holds whatever Id the
				// Særtjeneste constructor gives it.
				var k = new EpisodeSærtjenesteKobling
				{			
					HReseptOppgjørsdata = hResept,						
					Særtjenestetype = 5,
					Særtjeneste_Id = t.Id
				};

				if(hResept.EpisodeSærtjenesteKoblinger == null)
				{
					hResept.EpisodeSærtjenesteKoblinger = new List<EpisodeSærtjenesteKobling>();
				}

				// A record that already has links keeps them; the new link goes to the end, where
				// rules reading index 0 will not see it.
				hResept.EpisodeSærtjenesteKoblinger.Add(k);
						
				særtjenester.Add(t);
			}
		}
    }
}

/*
 * Creates one special service of link type 5 for each H-prescription settlement record, but only
 * when selection condition number 6 in the user configuration is both dominant for the stay
 * description and valid for stay construction. Each new service takes the record's patient and a
 * new STG. It is linked to the record through a new EpisodeSærtjenesteKobling that carries the
 * service's Id, and it is appended to the caller's list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Logg;

namespace SYLAVEL.Regler
{
    public class SærtjenesteHReseptOppgjørsdata_2022 : RegelBase, IRegelSærtjenesteHReseptOppgjørsdata
    {
        public Guid Id => Guid.Parse("F2B0EB0A-5330-4C84-BE59-A9E710F2B294");
        public string Beskrivelse => "Regel for opprettelse av Særtjenester basert på HReseptOppgjørsdata";

        public DateTime GyldigFraDato => new DateTime(2022, 1, 1);

        public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

        public SærtjenesteHReseptOppgjørsdata_2022() : base() { }

        public SærtjenesteHReseptOppgjørsdata_2022(int sekvensnummer) : base(sekvensnummer) { }

        public void Utfør(List<Særtjeneste> særtjenester, List<HReseptOppgjørsdata> hReseptOppgjørsdataListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            var hReseptVilkår = konfigurasjon.Brukerkonfigurasjon.EpisodeseleksjonVilkårListe.FirstOrDefault(p => p.VilkårNr == 6);

            // When either flag is false, no record is processed and the särtjenester list is left
            // as it was.
            if (hReseptVilkår.ErDominantForOppholdsbeskrivelse && hReseptVilkår.ErGyldigForOppholdskonstruksjon)
            {
                foreach (var hReseptOppgjørsdata in hReseptOppgjørsdataListe)
                {
                    var særtjeneste = new Særtjeneste() { Pasient = hReseptOppgjørsdata.Pasient, STG = new STG() };

                    var episodeSærtjenesteKobling = new EpisodeSærtjenesteKobling()
                    {
                        HReseptOppgjørsdata = hReseptOppgjørsdata,
                        Særtjenestetype = 5,
                        Særtjeneste_Id = særtjeneste.Id // lagres ikke i SYLAVEL_Komponent
                    };

                    // The link list is created on first use, so links already on the record are
                    // kept and the new one is appended after them.
                    if (hReseptOppgjørsdata.EpisodeSærtjenesteKoblinger == null)
                    {
                        hReseptOppgjørsdata.EpisodeSærtjenesteKoblinger = new List<EpisodeSærtjenesteKobling>();
                    }

                    hReseptOppgjørsdata.EpisodeSærtjenesteKoblinger.Add(episodeSærtjenesteKobling);
                    særtjenester.Add(særtjeneste);
                }
            }
        }
    }
}

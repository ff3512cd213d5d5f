/*
 * Creates one new Særtjeneste for each HReseptOppgjørsdata and copies across the patient and an
 * empty STG. It links each one back through an EpisodeSærtjenesteKobling that carries the new
 * Særtjeneste's Id. The other HReseptOppgjørsdata rules in this document look up the data for a
 * Særtjeneste by the Særtjeneste_Id of the first link, so this rule must run before them.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;

namespace SYLAVEL.Regler
{
    public class SærtjenesteHReseptOppgjørsdata : RegelBase, IRegelSærtjenesteHReseptOppgjørsdata
    {
        public Guid Id
        {
            get
            {
                return new Guid("710D8D26-ACDE-443E-AA1D-F360B2873595");
            }
        }

        public string Beskrivelse
        {
            get
            {
                return "Regel for opprettelse av Særtjenester basert på HReseptOppgjørsdata";
            }
        }

        public DateTime GyldigFraDato
        {
            get
            {
                return new DateTime(2018, 1, 1);
            }
        }

        public DateTime GyldigTilDato
        {
            get
            {
                return new DateTime(2019, 12, 31);
            }
        }

        public SærtjenesteHReseptOppgjørsdata() : base()
        {
        }

        public SærtjenesteHReseptOppgjørsdata(int sekvensnummer) : base(sekvensnummer)
        {
        }

        public void Utfør(List<Særtjeneste> særtjenester, List<HReseptOppgjørsdata> hReseptOppgjørsdataListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (HReseptOppgjørsdata hReseptOppgjørsdata in hReseptOppgjørsdataListe)
            {
                // Opprett særtjeneste
                Særtjeneste særtjeneste = new Særtjeneste()
                {
                    Pasient = hReseptOppgjørsdata.Pasient,
                    STG = new STG()
                };

                // Særtjeneste_Id is read from særtjeneste.Id at this moment, so the later lookups
                // by Id succeed only if that Id stays the same afterwards.
                EpisodeSærtjenesteKobling episodeSærtjenesteKobling = new EpisodeSærtjenesteKobling
                {
                    HReseptOppgjørsdata = hReseptOppgjørsdata,
                    Særtjenestetype = 5,
                    Særtjeneste_Id = særtjeneste.Id,
                };

                // The link list is created on first use; existing links are kept and the new one
                // is appended. The later rules key on index 0, so when links already exist, the
                // first of them decides the match.
                if (hReseptOppgjørsdata.EpisodeSærtjenesteKoblinger == null)
                {
                    hReseptOppgjørsdata.EpisodeSærtjenesteKoblinger = new List<EpisodeSærtjenesteKobling>();
                }

                // Oppretter kobling til HReseptOppgjørsdata
                hReseptOppgjørsdata.EpisodeSærtjenesteKoblinger.Add(episodeSærtjenesteKobling);

                // New særtjenester are appended to the caller's list, which is the list the later
                // rules walk.
                særtjenester.Add(særtjeneste);
            }
        }
    }
}

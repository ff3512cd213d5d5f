using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Logg;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Regel for å avgjøre hvilke Særtjenester som er tellende innen ulike perioder.
    /// Særtjenestene med høyest poengsum innen pasienten og perioden dens telles raport til inntektsskader.
    /// F.eks. pasienten har 2 tellende Særtjenester i en periode (325 poeng og 980 poeng) - den med 980 poeng blir tellende for den perioden
    /// </summary>
    public class SærtjenesteErTellendeSærtjenesteInnenPeriode_2020 : RegelBase, IRegelSærtjeneste
    {
        #region IRegel Members

        public Guid Id
        {
            get
            {
                return new Guid("AF57E544-A3E2-4B40-9DFE-66B5B8AD9E2B");
            }
        }

        public string Beskrivelse
        {
            get
            {
                return "Regel for å avgjøre hvilke Særtjenester som er tellende innen ulike perioder";
            }
        }

        public DateTime GyldigFraDato
        {
            get
            {
                return new DateTime(2020, 1, 1);
            }
        }

        public DateTime GyldigTilDato
        {
            // Valgt en dato lengst frem i tid.

            get
            {
                return new DateTime(2099, 12, 31);
            }
        }

        public SærtjenesteErTellendeSærtjenesteInnenPeriode_2020() : base() { }
        public SærtjenesteErTellendeSærtjenesteInnenPeriode_2020(int sekvensnummer) : base(sekvensnummer) { }

        #endregion IRegel Members

        #region IRegel Members

        /// <summary>
        /// Marks, per patient, STG group, period type and period number, the single special service
        /// that counts.
        /// </summary>
        public void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenester, List<Opphold> opphold, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // Assumes unique service ids; ToDictionary throws on a duplicate.
            Dictionary<long, Særtjeneste> særtjenesterDict = særtjenester.ToDictionary(x => x.Id, x => x);

            var grupperteSærtjenester =  særtjenester.GroupBy(e => new { e.Pasient.Nr, e.STG.STGGruppeKode, e.Periodetype, e.Periodenummer });

            var gruppertSorterteSærtjenester = grupperteSærtjenester.Select(
                gruppe =>
                    new
                    {
                        GruppertSørtertSærtjenesteGruppe =
                            gruppe.OrderByDescending(x => x.STG.STGBasispoeng).ThenBy(x => x.TriggerDato)
                    })
                .ToList();
            // Groups are never empty, so FirstOrDefault always yields a service here.
            var tellendeSærtjenester = gruppertSorterteSærtjenester
                .Select(x => x.GruppertSørtertSærtjenesteGruppe.FirstOrDefault())
                .Select(særtjeneste => særtjenesterDict[særtjeneste.Id])
                .Where(s => s != null);

            // Only sets the flag to true; services not chosen keep whatever value they already
            // had.
            foreach (var tellendeSærtjeneste in tellendeSærtjenester)
            {
                tellendeSærtjeneste.ErTellendeSærtjenesteInnenPeriode = true;
            }


        }

        #endregion IRegel Members
    }
}

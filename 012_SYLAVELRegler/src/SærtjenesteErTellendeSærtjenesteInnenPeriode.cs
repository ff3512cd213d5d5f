/*
 * Marks one special service per group as counting within the period, where a group is a patient,
 * STG group code, period type and period number. The service chosen has the highest STG basis
 * points, with ties going to the earliest trigger date.
 */
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Logg;
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Regler;
namespace SYLAVEL.Regler {
    public class SærtjenesteErTellendeSærtjenesteInnenPeriode : RegelBase, IRegelSærtjeneste
    {
        public Guid Id
        {
            get { return new Guid("7CA2FC73-293D-4D90-90A9-FAF896C94F84"); }
        }

        public string Beskrivelse
        {
            get { return "Regel for å avgjøre hvilke Særtjenester som er tellende innen ulike perioder"; }
        }

        public DateTime GyldigFraDato
        {
            get { return new DateTime(2014, 01, 01); }
        }

        public DateTime GyldigTilDato
        {
            get { return new DateTime(2019, 12, 31); }
        }
        #region Constructors

        public SærtjenesteErTellendeSærtjenesteInnenPeriode()
        {
        }
        public SærtjenesteErTellendeSærtjenesteInnenPeriode(int sekvensnummer)
            : base(sekvensnummer)
        { }

        #endregion Constructors

        public void Utfør(List<Episode> episoder, List<Model.Særtjeneste> særtjenester, List<Opphold> opphold, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // ToDictionary requires every special service id in the list to be unique.
            Dictionary<long, Model.Særtjeneste> særtjenesterDict = særtjenester.ToDictionary(x => x.Id, x => x);

            // Example: two services for one patient in the same group and period, with basis
            // points 2.0 and 3.5, yield only the 3.5 service. The grouping keys are the values
            // SærtjenesteEgenskapstilordning sets.
            var særtjenesteGrupertPålikeSTGquery = from episode in særtjenester
                                                   group episode by new { PasientNr = episode.Pasient.Nr, SærtjenesteGruppeKode = episode.STG.STGGruppeKode, SærType = episode.Periodetype, SærTypeNr = episode.Periodenummer } into descGroup
                                                   select descGroup.OrderByDescending(x => x.STG.STGBasispoeng).ThenBy(x => x.TriggerDato).FirstOrDefault();

            foreach (Model.Særtjeneste særtjeneste in særtjenesteGrupertPålikeSTGquery.Select(x => særtjenesterDict[x.Id]).Where(s => s != null))
            {
                // Only true is ever written here; services not chosen keep whatever value the flag
                // already had.
                særtjeneste.ErTellendeSærtjenesteInnenPeriode = true;
            }
        }
    }
}

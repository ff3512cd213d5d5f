/*
 * Gives a fixed organ donation points bonus to stays that ended in death and carry at least one
 * procedure code from a fixed list. All procedure codes of the stay are flattened into one
 * sequence and checked against the list. One match is enough, and more matches do not raise the
 * amount. Every other stay gets zero.
 */
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public class OppholdPoengtilleggOrgandonasjon : RegelBase, IRegelOpphold
    {
        /// <summary>
        /// Each procedure code's Verdi is compared against these values by exact, case-sensitive
        /// string equality, so a value missing here never triggers the bonus.
        /// </summary>
        private readonly List<string> _prosedyrekodeverdierForOrgandonasjon = new List<string>
                                                        {
                                                            "YFA00",
                                                            "YFA10",
                                                            "YFA20",
                                                            "YFA50",
                                                            "YFA99",
                                                            "YGA00",
                                                            "YJA10",
                                                            "YJD00",
                                                            "YJD20",
                                                            "YJD30",
                                                            "YKA02",
                                                            "YJB00",
                                                            "YJC00"
                                                        };

        public OppholdPoengtilleggOrgandonasjon()
        {
        }

        public OppholdPoengtilleggOrgandonasjon(int sekvensNummer)
            : base(sekvensNummer)
        {
        }

        #region IRegelOpphold Members

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon,
                          ILogger logger)
        {
            foreach (var opphold in oppholdsListe)
            {

                // Reset before the checks so a stay that no longer qualifies does not keep a bonus
                // from an earlier run.
                opphold.Poeng.PoengtilleggOrgandonasjon = 0m;

                // Prosedyrer is the list OppholdProsedyrer assigns, and while it is null the stay
                // is skipped. The ending must equal Konstanter.DRGAvslutningsmåteDød; no other
                // ending value qualifies.
                if (opphold.Prosedyrer == null ||
                    opphold.DRGGrupperingAvslutningsmåte != Konstanter.DRGAvslutningsmåteDød)
                {
                    continue;
                }

                // Any stops at the first matching code, so later procedures are not read once one
                // matches.
                var prosedyrerSomErOrgandonasjon =
                    opphold.Prosedyrer.SelectMany(p => p.Koder.Select(q => q.Verdi)).Any(p => _prosedyrekodeverdierForOrgandonasjon.Contains(p));

                if (prosedyrerSomErOrgandonasjon)
                {
                    opphold.Poeng.PoengtilleggOrgandonasjon = 5.94m;
                }
            }
        }

        #endregion

        #region IRegel Members

        public System.Guid Id
        {
            get { return new System.Guid("F5B9799F-1CFA-4BBA-A663-F1F83CE83056"); }
        }

        public string Beskrivelse
        {
            get { return "Regel for beregning av poengtillegg for organdonasjon"; }
        }

        public System.DateTime GyldigFraDato
        {
            get { return new System.DateTime(2014, 1, 1); }
        }

        public System.DateTime GyldigTilDato
        {
            get { return new System.DateTime(2099, 12, 31); }
        }

        #endregion
    }
}

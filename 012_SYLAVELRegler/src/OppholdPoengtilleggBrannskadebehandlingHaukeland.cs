/*
 * Sets a burn-treatment addition for stays reported by one particular reporting unit whose DRG
 * code appears in a fixed table of weights. The addition is the table weight minus the configured
 * base points for that DRG. When the stay's base points match the configured ones, base points
 * plus addition give the table weight in the points sum.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;

namespace SYLAVEL.Regler
{
    public class OppholdPoengtilleggBrannskadebehandlingHaukeland : RegelBase, IRegelOpphold
    {
        #region Implementation of IRegel

        /// <summary>
        /// Matched exactly against the stay's Rapporteringsenhetsnummer; any other unit gets 0.
        /// </summary>
        private const string OrganisasjonsnummerHaukeland = "974557746";
        /// <summary>
        /// Keys are DRG codes matched exactly, including any letter suffix, so a code ending in O
        /// is a separate entry from the one without.
        /// </summary>
        private readonly Dictionary<string, decimal> _drgKodeVekterDictionary = new Dictionary<string, decimal>
        {
            {"457", 4.970M},
            {"458", 7.438M},
            {"458O", 3.121M},
            {"459", 4.758M},
            {"459O", 1.966M},
            {"460", 1.663M},
            {"472", 11.714M},
            {"472O", 5.857M}
        };

        public Guid Id { get { return new Guid("3491A396-F715-42D4-980A-50859978FEAF"); } }
        public string Beskrivelse { get { return "Regel for beregning av poengtillegg for brannskadebehandling ved Haukeland universitetssjukehus"; } }
        public DateTime GyldigFraDato { get { return new DateTime(2014, 1, 1); } }
        public DateTime GyldigTilDato { get { return new DateTime(2018, 12, 31); } }

        public OppholdPoengtilleggBrannskadebehandlingHaukeland()
        {
        }

        public OppholdPoengtilleggBrannskadebehandlingHaukeland(int sekvensNummer) : base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var opphold in oppholdsListe)
            {
                opphold.Poeng.PoengtilleggBrannskadebehandlingHaukeland = 0;
                if (opphold.Rapporteringsenhet.Rapporteringsenhetsnummer != OrganisasjonsnummerHaukeland)
                    continue;
                // Stays without a DRG result, or whose DRG code is absent from the table, keep 0.
                if (opphold.DRGBeregningResultat != null && _drgKodeVekterDictionary.ContainsKey(opphold.DRGBeregningResultat.DRG.DRGKode))
                {
                    var drg = konfigurasjon.Brukerkonfigurasjon.FinnDRG(opphold.DRGBeregningResultat.DRG.DRGKode);
                    // Example: a table weight of 4.970 with configured base points of 3.500 gives
                    // an addition of 1.470. The weight comes from the table, and only the base
                    // points come from configuration.
                    opphold.Poeng.PoengtilleggBrannskadebehandlingHaukeland = _drgKodeVekterDictionary[opphold.DRGBeregningResultat.DRG.DRGKode] - drg.DRGBasispoeng;
                }
            }
        }
        #endregion
    }
}

/*
 * Computes a burn-treatment point supplement for each stay reported under either of the two
 * organisation numbers held in the constants. The supplement is a fixed weight from a small DRG
 * table minus that DRG's basis points from the user configuration. This lifts the stay's points to
 * the table weight rather than adding the weight on top. Every stay is reset to 0 first, so stays
 * from other units, or with DRG codes outside the table, end with no supplement.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System.Collections.Generic;

namespace SYLAVEL.Regler
{
    public class OppholdPoengtilleggBrannskadebehandlingHaukeland_2019 : RegelBase, IRegelOpphold
    {
        private const string OrganisasjonsnummerHaukeland = "974557746";
        private const string OrganisasjonsnummerHelseBergen = "983974724";

        /// <summary>
        /// Each constructor builds this table per instance. Keys are DRG codes matched with the
        /// default ordinal, case-sensitive string comparer.
        /// </summary>
        private readonly Dictionary<string, decimal> _drgKodeVekterDictionary;

        public override System.Guid Id { get => new System.Guid("66B8F6A4-9B69-4BE4-9E2E-05176E1C843A"); }
        public override string Beskrivelse => "Regel for beregning av poengtillegg for brannskadebehandling ved Haukeland universitetssjukehus";
        public override System.DateTime GyldigFraDato { get => new System.DateTime(2019, 1, 1); }
        public override System.DateTime GyldigTilDato { get => new System.DateTime(2099, 12, 31); }

        public OppholdPoengtilleggBrannskadebehandlingHaukeland_2019() : base()
        {
            _drgKodeVekterDictionary = LagDrgKodeVekterDictionary();
        }
        public OppholdPoengtilleggBrannskadebehandlingHaukeland_2019(int sekvensNummer) : base(sekvensNummer)
        {
            _drgKodeVekterDictionary = LagDrgKodeVekterDictionary();
        }

        private static Dictionary<string, decimal> LagDrgKodeVekterDictionary()
        {
            return new Dictionary<string, decimal>()
            {
                { "457", 4.970M },
                { "458", 7.438M },
                { "458O", 3.121M },
                { "459", 4.758M },
                { "459O", 1.966M },
                { "460", 1.663M },
                { "472", 11.714M },
                { "472O", 5.857M }
            };
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (Opphold opphold in oppholdsListe)
            {
                opphold.Poeng.PoengtilleggBrannskadebehandlingHaukeland = 0;

                if (opphold.Rapporteringsenhet.Rapporteringsenhetsnummer == OrganisasjonsnummerHaukeland ||
                    opphold.Rapporteringsenhet.Rapporteringsenhetsnummer == OrganisasjonsnummerHelseBergen)
                {
                    if (opphold.DRGBeregningResultat != null && _drgKodeVekterDictionary.ContainsKey(opphold.DRGBeregningResultat.DRG.DRGKode))
                    {
                        Model.Konfigurasjon.DRG drg = konfigurasjon.Brukerkonfigurasjon.FinnDRG(opphold.DRGBeregningResultat.DRG.DRGKode);
                        // Example: a stay grouped to DRG 457 whose configured basis points are
                        // 1.000 gets 4.970 − 1.000 = 3.970. A table weight below the configured
                        // basis points yields a negative supplement.
                        opphold.Poeng.PoengtilleggBrannskadebehandlingHaukeland = _drgKodeVekterDictionary[opphold.DRGBeregningResultat.DRG.DRGKode] - drg.DRGBasispoeng;
                    }
                }
            }
        }
    }
}

/*
 * Cancels the DRG base points of a stay whose main condition carries the sterilisation code, by
 * storing their negation as a deduction.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    public class OppholdPoengfradragSteriliseringSomHovedtilstand : RegelBase, IRegelOpphold
    {
        #region Implementation of IRegel

        private const string SteriliseringKode = "Z302";

        public Guid Id { get { return new Guid("6A4F042E-79EA-442E-B4FC-243E96EFB053"); } }
        public string Beskrivelse { get { return "Regel for poengfradrag når sterilisering er hovedtilstand"; } }
        public DateTime GyldigFraDato { get { return new DateTime(2014, 1, 1); } }
        public DateTime GyldigTilDato { get { return new DateTime(2099, 12, 31); } }

        public OppholdPoengfradragSteriliseringSomHovedtilstand()
        {
        }

        public OppholdPoengfradragSteriliseringSomHovedtilstand(int sekvensNummer) : base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var opphold in oppholdsListe)
            {
                // Stays without a main condition, or without the code, keep this zero.
                opphold.Poeng.PoengfradragSteriliseringSomHovedtilstand = 0;

                // Only the first condition whose ErHovedtilstand is true is checked; a null flag
                // counts as not main.
                var hovedtilstand = opphold.Tilstander.FirstOrDefault(p => p.ErHovedtilstand.HasValue && p.ErHovedtilstand.Value);
                if (hovedtilstand == null)
                    continue;

                // Example: DRGBasispoeng of 1.2 gives -1.2, so the base part nets to 0 in the
                // points sum. DRGBasispoeng must therefore be set before this rule runs.
                if (hovedtilstand.Koder.Select(p => p.Verdi).Any(p => p == SteriliseringKode))
                    opphold.Poeng.PoengfradragSteriliseringSomHovedtilstand = 0 - opphold.Poeng.DRGBasispoeng;
            }
        }
        #endregion
    }
}

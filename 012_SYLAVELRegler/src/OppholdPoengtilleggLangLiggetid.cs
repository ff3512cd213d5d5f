/*
 * Adds points for each day boundary beyond a DRG's upper trim point plus a configured minimum,
 * capped at a configured maximum. Only stays without any rehabilitation addition qualify. The rule
 * reads the rehabilitation additions, so those rules must run first.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;

namespace SYLAVEL.Regler
{
    public class OppholdPoengtilleggLangLiggetid : RegelBase, IRegelOpphold
    {
        #region Implementation of IRegel

        public Guid Id { get { return new Guid("380AFA55-CF3A-49FD-9CCD-C3089FD14898"); } }
        public string Beskrivelse { get { return "Regel for beregning av poengtillegg for lang liggetid"; } }
        public DateTime GyldigFraDato { get { return new DateTime(2014, 1, 1); } }
        public DateTime GyldigTilDato { get { return new DateTime(2099, 12, 31); } }

        public OppholdPoengtilleggLangLiggetid()
        {
        }

        public OppholdPoengtilleggLangLiggetid(int sekvensNummer) : base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var opphold in oppholdsListe)
            {
                opphold.Poeng.PoengtilleggLangLiggetid = 0M;

                // Requires a day-boundary count, a DRG result, and all three rehabilitation
                // additions at zero; otherwise the addition stays 0.
                if (opphold.LOSDøgnskillerForPoengberegning != null && opphold.DRGBeregningResultat != null && opphold.Poeng.PoengtilleggRehabiliteringPrimærKompleks == 0
                && opphold.Poeng.PoengtilleggRehabiliteringPrimærVanlig == 0 && opphold.Poeng.PoengtilleggRehabiliteringSekundær == 0)
                {
                    var øvreTrimpunkt = konfigurasjon.Brukerkonfigurasjon.FinnDRG(opphold.DRGBeregningResultat.DRG.DRGKode).TrimpunktØvre;

                    // DRGs whose upper trim point is not above TrimpunktGrense get nothing. The
                    // stay must also exceed the trim point plus the minimum.
                    if (øvreTrimpunkt > konfigurasjon.Brukerkonfigurasjon.Parametere.TrimpunktGrense && opphold.LOSDøgnskillerForPoengberegning >
                        (øvreTrimpunkt + konfigurasjon.Brukerkonfigurasjon.Parametere.DøgnskilleTerskelMinimum))
                    {
                        // This simplifies to LOS minus trim point minus minimum. Example: LOS 30,
                        // trim 20, minimum 5 gives 30 - 26 + 1 = 5 boundaries.
                        var antallDøgnskillerOverTerskel = opphold.LOSDøgnskillerForPoengberegning.Value - (øvreTrimpunkt + konfigurasjon.Brukerkonfigurasjon.Parametere.DøgnskilleTerskelMinimum + 1) + 1;
                        // With a maximum of 3, the example's 5 becomes 3, and the addition is 3
                        // times PoengPerDøgnskille.
                        var antallDøgnskillerOverTerskelBegrenset = Math.Min(konfigurasjon.Brukerkonfigurasjon.Parametere.DøgnskilleTerskelMaksimum, antallDøgnskillerOverTerskel);
                        opphold.Poeng.PoengtilleggLangLiggetid = antallDøgnskillerOverTerskelBegrenset * konfigurasjon.Brukerkonfigurasjon.Parametere.PoengPerDøgnskille;
                    }
                }
            }
        }
        #endregion
    }
}

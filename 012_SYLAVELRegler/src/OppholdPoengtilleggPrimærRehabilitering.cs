/*
 * Computes primary rehabilitation points bonuses from a stay's day-boundary count for two DRG
 * codes, one for complex and one for ordinary rehabilitation. Both bonus fields are zeroed for
 * every stay. Then the field matching the stay's result DRG is set by a piecewise function: linear
 * per day up to a cap, flat over a middle band, then a smaller per-day rate beyond it. Stays
 * without a DRG result or with another DRG keep both fields at zero.
 */
using System.Collections.Generic;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public class OppholdPoengtilleggPrimærRehabilitering : RegelBase, IRegelOpphold
    {
        private const string DRGKodeForKompleksRehabilitering = "462A";
        private const string DRGKodeForVanligRehabilitering = "462B";

        public OppholdPoengtilleggPrimærRehabilitering()
        {
        }

        public OppholdPoengtilleggPrimærRehabilitering(int sekvensnummer) : base(sekvensnummer)
        {
        }

        #region IRegelOpphold Members

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var opphold in oppholdsListe)
            {
                opphold.Poeng.PoengtilleggRehabiliteringPrimærKompleks = 0m;
                opphold.Poeng.PoengtilleggRehabiliteringPrimærVanlig = 0m;

                // For a stay with either DRG code, LOSDøgnskillerForPoengberegning must hold a
                // value, since .Value is read.
                if (opphold.DRGBeregningResultat != null)
                {
                    if (opphold.DRGBeregningResultat.DRG.DRGKode == DRGKodeForKompleksRehabilitering)
                    {
                        opphold.Poeng.PoengtilleggRehabiliteringPrimærKompleks =
                            BeregnPoengTilleggKompleks(opphold.LOSDøgnskillerForPoengberegning.Value);
                    }

                    if (opphold.DRGBeregningResultat.DRG.DRGKode == DRGKodeForVanligRehabilitering)
                    {
                        opphold.Poeng.PoengtilleggRehabiliteringPrimærVanlig = BeregnPoengTilleggVanlig(
                                opphold.LOSDøgnskillerForPoengberegning.Value);
                    }
                }
            }
        }

        /// <summary>
        /// The ranges are disjoint, so at most one branch sets the value; zero, negative or counts
        /// above 100000000 return 0. Examples: 3 gives 0.96, 5 reaches 1.6, 6 to 18 stay at 1.6,
        /// and 20 gives 1.6 + 2 × 0.1 = 1.8.
        /// </summary>
        private decimal BeregnPoengTilleggKompleks(int døgnskiller)
        {
            decimal poengTillegg = 0;
            
            if (døgnskiller>=1 && døgnskiller<=5)
            {
                poengTillegg = (decimal)døgnskiller * 0.32m;
            }
            if (døgnskiller >= 6 && døgnskiller <= 18)
            {
                poengTillegg = 1.6m;
            }
            if (døgnskiller >= 19 && døgnskiller <= 100000000)
            {
                poengTillegg = 1.6m;
                poengTillegg  = poengTillegg + ((decimal)(døgnskiller - 18) * 0.1m);
            }

            return poengTillegg;
        }

        /// <summary>
        /// Same shape as the complex case with its own thresholds: 10 gives 1.0, 15 reaches 1.5, 16
        /// to 35 stay at 1.5, and 40 gives 1.5 + 5 × 0.09 = 1.95. Values outside 1 to 100000000
        /// return 0.
        /// </summary>
        private decimal BeregnPoengTilleggVanlig(int døgnskiller)
        {
            decimal poengTillegg = 0;

            if (døgnskiller >= 1 && døgnskiller <= 15)
            {
                poengTillegg = (decimal)døgnskiller * 0.1m;
            }
            if (døgnskiller >= 16 && døgnskiller <= 35)
            {
                poengTillegg = 1.5m;
            }
            if (døgnskiller >= 36 && døgnskiller <= 100000000)
            {
                poengTillegg = 1.5m;
                poengTillegg = poengTillegg + ((decimal)(døgnskiller - 35) * 0.09m);
            }

            return poengTillegg;
        }

        #endregion

        #region IRegel Members

        public System.Guid Id
        {
            get { return new System.Guid("27514DCC-876F-4E28-919A-884BF55263F2"); }
        }

        public string Beskrivelse
        {
            get { return "Regel for beregning av poengtillegg for primær rehabilitering"; }
        }

        public System.DateTime GyldigFraDato
        {
            get { return new System.DateTime(2014, 1, 1); }
        }

        public System.DateTime GyldigTilDato
        {
            get{ return new System.DateTime(2099, 12, 31); }
        }

        #endregion
    }
}

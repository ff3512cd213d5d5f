/*
 * Computes a secondary-rehabilitation point supplement for each hospital stay. Utfør first zeroes
 * each stay's supplement. It then skips stays with no DRG result, whose configured DRG is not
 * flagged for secondary rehabilitation, with no day count or one not above the upper trim point,
 * or with no condition list. The remaining stays get the supplement only if one of the two
 * condition codes appears.
 */
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using System;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Adds 0.18 points per day beyond the DRG's upper trim point when the DRG allows secondary
    /// rehabilitation and a rehabilitation condition code is present.
    /// </summary>
    public class OppholdPoengtilleggRehabiliteringSekundær : RegelBase, IRegelOpphold
    {
        /// <summary>
        /// Condition codes compared exactly against each code value on the stay; either one makes
        /// the stay eligible.
        /// </summary>
        private const string KompleksRehabiliteringKode = "Z5080";
        private const string VanligRehabiliteringKode = "Z5089";

        public OppholdPoengtilleggRehabiliteringSekundær()
        {
        }

        /// <summary>
        /// Passes the sequence number to RegelBase; the parameterless constructor relies on the
        /// base's own default.
        /// </summary>
        public OppholdPoengtilleggRehabiliteringSekundær(int sekvensnummer)
            : base(sekvensnummer)
        {
        }

        #region IRegelOpphold Members

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon,
                          ILogger logger)
        {
            foreach (var opphold in oppholdsListe)
            {
                // Resetting first means a skipped stay ends at zero instead of keeping any value
                // set on it before.
                opphold.Poeng.PoengtilleggRehabiliteringSekundær = 0m;

                if (opphold.DRGBeregningResultat == null)
                {
                    continue;
                }

                // Looks up the configured DRG so its secondary-rehabilitation flag and upper trim
                // point can be read.
                var drg = konfigurasjon.Brukerkonfigurasjon.FinnDRG(opphold.DRGBeregningResultat.DRG.DRGKode);

                if (drg.ErGyldigForSekundærRehabilitering == false)
                {
                    continue;
                }

                // A stay without a day count is skipped, since .Value below needs one.
                if (opphold.LOSDøgnskillerForPoengberegning.HasValue &&
                    !(opphold.LOSDøgnskillerForPoengberegning <= drg.TrimpunktØvre) &&
                    opphold.Tilstander != null)
                {
                    // Flattens the codes of all conditions into one lazy sequence, so each Any
                    // below enumerates it again and stops at the first match.
                    var tilstandskoderForOppholdet =
                        opphold.Tilstander.SelectMany(p => p.Koder.Select(q => q.Verdi));

                    var finnesKodenForKompleksRehabilitering =
                        tilstandskoderForOppholdet.Any(p => p == KompleksRehabiliteringKode);

                    var finnesKodenForVanligRehabilitering =
                        tilstandskoderForOppholdet.Any(p => p == VanligRehabiliteringKode);

                    // Which code was found does not change the amount, so both lead to the same
                    // formula.
                    if (!finnesKodenForKompleksRehabilitering && !finnesKodenForVanligRehabilitering)
                    {
                        continue;
                    }

                    // Example: 30 days with a trim point of 25 gives 5 × 0.18 = 0.9.
                    opphold.Poeng.PoengtilleggRehabiliteringSekundær =
                        (opphold.LOSDøgnskillerForPoengberegning.Value - drg.TrimpunktØvre) * 0.18m;
                }
            }
        }

        #endregion

        #region IRegel Members

        public Guid Id
        {
            // A new but equal Guid is built on each read, so the rule's identity stays fixed.
            get { return new Guid("12747B55-6DDB-437C-9006-70930DB3E318"); }
        }

        public string Beskrivelse
        {
            get { return "Regel for beregning av poengtillegg for sekundær rehabilitering"; }
        }

        /// <summary>
        /// Together with GyldigTilDato, this bounds the period in which the rule applies.
        /// </summary>
        public DateTime GyldigFraDato
        {
            get { return new DateTime(2014, 1, 1); }
        }

        public DateTime GyldigTilDato
        {
            get { return new DateTime(2099, 12, 31); }
        }

        #endregion
    }
}

/*
 * Gives each stay a fixed point deduction of -0.100 when its DRG code starts with "980" and the
 * stay is very short. A stay is very short when its grouping duration is zero or its
 * 24-hour-period count, truncated to five decimals, falls below the truncated threshold. The
 * deduction is applied only when the DRG's base points are at least 0.100.
 */
using System;
using System.Collections.Generic;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Logg;

namespace SYLAVEL.Regler
{
    public class OppholdPoengfradragKorteOpphold : RegelBase, IRegelOpphold
    {
        public Guid Id
        {
            get { return new Guid("9DA916BD-DFF1-493B-8D2F-0E7FB126D27D"); }
        }
        public string Beskrivelse
        {
            get { return "Regel for beregning av poengfradrag for korte opphold"; }
        }
        public DateTime GyldigFraDato
        {
            get { return new DateTime(2019, 01, 01); }
        }
        public DateTime GyldigTilDato
        {
            get { return new DateTime(2099, 12, 31); }
        }

        public OppholdPoengfradragKorteOpphold()
        {
        }
        public OppholdPoengfradragKorteOpphold(int sekvensNummer)
            : base(sekvensNummer)
        {
        }
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var opphold in oppholdsListe)
            {
                decimal? TimerTruncated = null;

                if (opphold.LOS24TimersperioderForPoengberegning != null)
                {
                    // The value is truncated, not rounded, to five decimals. For example, 0.208329
                    // becomes 20832.9, then 20832, then 0.20832.
                    TimerTruncated = System.Math.Truncate(opphold.LOS24TimersperioderForPoengberegning.Value * 100000) / 100000;
                }

                // The deduction is reset to zero on every stay, so only stays that match below
                // keep a non-zero value.
                opphold.Poeng.PoengfradragKorteOpphold = 0;

                // The threshold truncates to 0.20833, so a stay of 0.20832 periods qualifies and
                // one of 0.20833 does not. If the period count is null, the lifted comparison is
                // false, and only a zero grouping duration can qualify the stay.
                if (opphold.DRGBeregningResultat != null && opphold.DRGBeregningResultat.DRG.DRGKode.StartsWith("980") &&
                    opphold.DRGBeregningResultat.DRG.DRGKode.StartsWith("980") && (opphold.DRGGrupperingVarighet == 0 || TimerTruncated < System.Math.Truncate(0.2083333333333333333333333333m * 100000) / 100000))
                {
                    // When base points are below 0.100, the deduction stays 0.
                    if (opphold.DRGBeregningResultat.DRG.DRGBasispoeng >= 0.100m)
                    {
                        opphold.Poeng.PoengfradragKorteOpphold = -0.100m;
                    }
                }
            }
        }
    }
}

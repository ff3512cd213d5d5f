/*
 * Sets each stay's DRG base points from the DRG code of its grouping result. A stay with no
 * result, or with an empty code, gets 0. Otherwise the points come from the configuration entry
 * found again by code, not from the DRG object stored on the result. Stay grouping must therefore
 * run before this rule.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;

#pragma warning disable CS1591

namespace SYLAVEL.Regler
{
    public class OppholdDRGBasispoeng : RegelBase, IRegelOpphold
    {
        public override Guid Id
        {
            get { return new Guid("DFED7393-5DE2-430A-8A08-1CA52078825B"); }
        }

        public override string Beskrivelse
        {
            get { return "Regel for beregning av DRG-basispoeng for opphold"; }
        }

        public override DateTime GyldigFraDato
        {
            get { return new DateTime(2014, 1, 1); }
        }

        public override DateTime GyldigTilDato
        {
            get { return new DateTime(2099, 12, 31); }
        }

        public OppholdDRGBasispoeng()
        {
        }

        public OppholdDRGBasispoeng(int sekvensNummer)
           : base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var opphold in oppholdsListe)
            {
                if (opphold.DRGBeregningResultat == null)
                {
                    opphold.Poeng.DRGBasispoeng = 0;
                }
                else if (string.IsNullOrEmpty(opphold.DRGBeregningResultat.DRG.DRGKode))
                {
                    opphold.Poeng.DRGBasispoeng = 0;
                }
                else
                {
                    // The lookup result is used without a null check, so a code that the
                    // configuration cannot resolve depends on how FinnDRG handles it.
                    opphold.Poeng.DRGBasispoeng = konfigurasjon.Brukerkonfigurasjon.FinnDRG(opphold.DRGBeregningResultat.DRG.DRGKode).DRGBasispoeng;
                }
            }
        }
    }
}

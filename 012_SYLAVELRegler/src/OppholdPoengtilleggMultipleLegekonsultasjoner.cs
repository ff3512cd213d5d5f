/*
 * Adds a points bonus to each stay that has several doctor-contact DRG codes besides its own DRG
 * result. The bonus sums the DRG base points, looked up through FinnDRG in the user configuration,
 * of every code except the ones left out. Those are the result DRG when it appears among the
 * codes, and otherwise the single code with the lowest base points. Stays with fewer than two
 * codes, no DRG result or result DRG "470" keep a bonus of zero.
 */
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public class OppholdPoengtilleggMultipleLegekonsultasjoner : RegelBase, IRegelOpphold
    {
        public OppholdPoengtilleggMultipleLegekonsultasjoner()
        {
        }

        public OppholdPoengtilleggMultipleLegekonsultasjoner(int sekvensNummer)
            : base(sekvensNummer)
        {
        }

        #region IRegelOpphold Members

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon,
                          ILogger logger)
        {
            foreach (var opphold in oppholdsListe)
            {
                // Reset first because the branches below add with +=; without it a second run over
                // the same stays would stack on the old value.
                opphold.Poeng.PoengtilleggMultipleLegekonsultasjoner = 0m;

                if (opphold.UnikeLegekontaktDRGKoder.Count == 0 || opphold.UnikeLegekontaktDRGKoder.Count == 1)
                {
                    continue;
                }

                if (opphold.DRGBeregningResultat == null || opphold.DRGBeregningResultat.DRG.DRGKode == "470")
                {
                    continue;
                }

                var finnesResultatDRGBlantLegekonsultasjonDRGer = opphold.UnikeLegekontaktDRGKoder.Any(p => p.DRGKode == opphold.DRGBeregningResultat.DRG.DRGKode);

                if (opphold.UnikeLegekontaktDRGKoder.Count > 1 && finnesResultatDRGBlantLegekonsultasjonDRGer)
                {
                    // Every code whose DRGKode differs from the result is counted, so all copies
                    // of the result code are left out. Example: codes worth 0.2, 0.3 and 0.5, with
                    // the 0.5 code as result, give 0.5.
                    foreach (var unikLegekontaktDRGKode in opphold.UnikeLegekontaktDRGKoder.Where(
                            unikLegekontaktDRGKode => unikLegekontaktDRGKode.DRGKode != opphold.DRGBeregningResultat.DRG.DRGKode))
                    {
                        opphold.Poeng.PoengtilleggMultipleLegekonsultasjoner += konfigurasjon.Brukerkonfigurasjon.FinnDRG(unikLegekontaktDRGKode.DRGKode).DRGBasispoeng;
                    }
                    continue;
                }

                if (opphold.UnikeLegekontaktDRGKoder.Count > 1 && !finnesResultatDRGBlantLegekonsultasjonDRGer)
                {
                    // Reached only when the result DRG is not among the codes: drop the cheapest
                    // and sum the rest, so 0.2, 0.3 and 0.5 give 0.8.
                    var poengtall = opphold.UnikeLegekontaktDRGKoder.Select(unikLegekontaktDRGKode =>
                        konfigurasjon.Brukerkonfigurasjon.FinnDRG(unikLegekontaktDRGKode.DRGKode).DRGBasispoeng).ToList();
                    var minimumspoengtall = poengtall.Min();
                    // List.Remove drops only the first equal value, so with 0.2, 0.2 and 0.5 one
                    // 0.2 stays and the sum is 0.7.
                    poengtall.Remove(minimumspoengtall);
                    opphold.Poeng.PoengtilleggMultipleLegekonsultasjoner += poengtall.Sum();
                }
            }
        }

        #endregion

        #region IRegel Members

        public System.Guid Id
        {
            get { return new System.Guid("907D3594-CADC-4BA9-B36A-394CC77BD4CE"); }
        }

        public string Beskrivelse
        {
            get { return "Regel for beregning av poengtillegg for flere unike legekonsultasjoner samme dag"; }
        }

        public System.DateTime GyldigFraDato
        {
            get { return new System.DateTime(2014, 1, 1); }
        }

        public System.DateTime GyldigTilDato
        {
            get { return new System.DateTime(2014, 12, 31); }
        }

        #endregion
    }
}

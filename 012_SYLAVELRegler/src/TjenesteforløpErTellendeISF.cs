/*
 * Decides for each service pathway whether it counts toward ISF, writing the flag that
 * TjenesteforløpISFBeregning and TjenesteforløpErHendelseUavhengigNullstillingISF later read. A
 * pathway counts only when its TFG basis points are positive and one of two things holds: its
 * triggering event itself counts for ISF, or more than 20 % of its aggregated sub-service points
 * come from ISF-counting events. The triggering stay is examined when present, otherwise the
 * triggering special service; with neither, the pathway does not count. The rule's validity window
 * ends at the end of 2021.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;

namespace SYLAVEL.Regler
{
    public class TjenesteforløpErTellendeISF : RegelBase, IRegelTjenesteForløp
    {
        public override Guid Id { get => new Guid("7C8D15F9-59B2-4606-9F1C-CEF9697D4AB8"); }
        public override string Beskrivelse => "Regel for evaluering av om Tjenesteforløpet er inkludert i ISF-beregningsgrunnlaget";
        public override DateTime GyldigFraDato { get => new DateTime(2019, 1, 1); }
        public override DateTime GyldigTilDato { get => new DateTime(2021, 12, 31); }

        public TjenesteforløpErTellendeISF() { }
        public TjenesteforløpErTellendeISF(int sekvensNummer) : base(sekvensNummer) { }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, List<Særtjeneste> særtjenester, List<Tjenesteforløp> tjenesteforløpListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (Tjenesteforløp tf in tjenesteforløpListe)
            {
                // Clearing the flag first makes every pathway that fails the conditions below end
                // as false.
                tf.Poeng.ErTellendeISFTjenesteforløp = false;

                if (tf.Poeng.TFGBasisPoeng > 0)
                {
                    if (tf.UtløsendeOpphold != null)
                    {
                        if (tf.UtløsendeOpphold.Poeng.ErTellendeISFOpphold == true)
                        {
                            tf.Poeng.ErTellendeISFTjenesteforløp = true;
                        }
                        else if (tf.Poeng.SumABFPoengDeltjenesterTotalt > 0 && (tf.Poeng.SumABFPoengDeltjenesterISF / tf.Poeng.SumABFPoengDeltjenesterTotalt) > 0.2M)
                        {
                            tf.Poeng.ErTellendeISFTjenesteforløp = true;
                        }
                    }
                    else if (tf.UtløsendeSærtjeneste != null)
                    {
                        if (tf.UtløsendeSærtjeneste.ErTellendeISFSærtjeneste == true)
                        {
                            tf.Poeng.ErTellendeISFTjenesteforløp = true;
                        }
                        else if (tf.Poeng.SumABFPoengDeltjenesterTotalt > 0 && (tf.Poeng.SumABFPoengDeltjenesterISF / tf.Poeng.SumABFPoengDeltjenesterTotalt) > 0.2M)
                        {
                            tf.Poeng.ErTellendeISFTjenesteforløp = true;
                        }
                    }
                }
            }
        }
    }
}

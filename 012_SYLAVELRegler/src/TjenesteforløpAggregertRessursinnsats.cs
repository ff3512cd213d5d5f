/*
 * Totals the points of the stays and special services attached to each service pathway into two
 * sums: one over all of them and one over only those flagged as counting for ISF. The pathway's
 * own collections are used, not the flat lists passed in. TjenesteforløpErTellendeISF and
 * TjenesteforløpFordelingISFUnderliggendeHendelser later read both sums.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;

namespace SYLAVEL.Regler
{
    public class TjenesteforløpAggregertRessursinnsats : RegelBase, IRegelTjenesteForløp
    {
        public override Guid Id { get => new Guid("23B2C531-518C-4112-A8DF-DC684F57FF65"); }
        public override string Beskrivelse => "Regel for beregning av estimert aggregert ressursinnsats innen Tjenesteforløp";
        public override DateTime GyldigFraDato { get => new DateTime(2019, 1, 1); }
        public override DateTime GyldigTilDato { get => new DateTime(2099, 12, 31); }

        public TjenesteforløpAggregertRessursinnsats() { }
        public TjenesteforløpAggregertRessursinnsats(int sekvensNummer) : base(sekvensNummer) { }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, List<Særtjeneste> særtjenester, List<Tjenesteforløp> tjenesteforløpListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (Tjenesteforløp tf in tjenesteforløpListe)
            {
                // A null collection is skipped, so that part contributes nothing to either sum.
                if (tf.Opphold != null)
                {
                    foreach (Opphold opphold in tf.Opphold)
                    {
                        // Legg inn verdier fra underliggende hendelser
                        tf.Poeng.SumABFPoengDeltjenesterTotalt += opphold.Poeng.Poengsum;

                        if (opphold.Poeng.ErTellendeISFOpphold)
                        {
                            tf.Poeng.SumABFPoengDeltjenesterISF += opphold.Poeng.Poengsum;
                        }
                    }
                }

                if (tf.Særtjenester != null)
                {
                    foreach (Særtjeneste særtjeneste in tf.Særtjenester)
                    {
                        // Legg inn verdier fra underliggende hendelser
                        tf.Poeng.SumABFPoengDeltjenesterTotalt += særtjeneste.ABFPoeng;

                        if (særtjeneste.ErTellendeISFSærtjeneste)
                        {
                            tf.Poeng.SumABFPoengDeltjenesterISF += særtjeneste.ABFPoeng;
                        }
                    }
                }
            }
        }
    }
}

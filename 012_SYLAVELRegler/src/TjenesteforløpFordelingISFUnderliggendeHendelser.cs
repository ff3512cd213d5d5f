/*
 * Splits each service pathway's ISF points among its stays and special services in proportion to
 * their points. Any rounding remainder is then pushed onto the triggering event so the shares add
 * up to the pathway's ISF points. Events still flagged as independent of the pathway get zero for
 * both their expected and computed shares, because their own ISF points were left in place. Every
 * other event records its own points as the expected share and its rounded proportional share as
 * the computed one. The inputs are the ISF points from TjenesteforløpISFBeregning and the ISF sum
 * from TjenesteforløpAggregertRessursinnsats.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    public class TjenesteforløpFordelingISFUnderliggendeHendelser : RegelBase, IRegelTjenesteForløp
    {
        public override Guid Id { get => new Guid("BDF57F4C-F861-4A90-A61E-D488D60311D4"); }
        public override string Beskrivelse => "Regel for fordeling av Tjenesteforløpets ISF-poeng til underliggende Opphold og Særtjenester";
        public override DateTime GyldigFraDato { get => new DateTime(2019, 1, 1); }
        public override DateTime GyldigTilDato { get => new DateTime(2099, 12, 31); }

        public TjenesteforløpFordelingISFUnderliggendeHendelser() { }
        public TjenesteforløpFordelingISFUnderliggendeHendelser(int sekvensNummer) : base(sekvensNummer) { }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, List<Særtjeneste> særtjenester, List<Tjenesteforløp> tjenesteforløpListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (Tjenesteforløp tf in tjenesteforløpListe)
            {
                // Sett ISF poeng på underliggende hendelser (med tanke på at man kan ha flere med samme type i samme tjenesteforløp, må man ta inn widen av disse)
                foreach (Opphold opphold in tf.Opphold)
                {
                    if (opphold.Poeng.ErUavhengigAvTjenesteforløpForISFBeregning == true)
                    {
                        // Maskert med 0 poeng
                        opphold.Poeng.ISFPoengAndelForventet = 0;
                        opphold.Poeng.ISFPoengAndelBeregnet = 0;
                    }
                    else
                    {
                        opphold.Poeng.ISFPoengAndelForventet = opphold.Poeng.Poengsum;
                        // Share = Poengsum / ISF sum × pathway ISF points, rounded to three
                        // decimals with Math.Round's default banker's rounding. A zero ISF sum
                        // gives 0 instead of dividing. Example: Poengsum 2, an ISF sum of 5 and 10
                        // ISF points give 4.000.
                        opphold.Poeng.ISFPoengAndelBeregnet = tf.Poeng.SumABFPoengDeltjenesterISF > 0 ? Math.Round((opphold.Poeng.Poengsum / tf.Poeng.SumABFPoengDeltjenesterISF) * tf.Poeng.ISFPoeng, 3) : 0;
                    }
                }

                // Sett ISF poeng på underliggende hendelser (med tanke på at man kan ha flere med samme type i samme tjenesteforløp, må man ta inn widen av disse)
                foreach (Særtjeneste særtjeneste in tf.Særtjenester)
                {
                    if (særtjeneste.ErUavhengigAvTjenesteforløpForISFBeregning == true)
                    {
                        // Maskert med 0 poeng
                        særtjeneste.ISFPoengAndelForventet = 0;
                        særtjeneste.ISFPoengAndelBeregnet = 0;
                    }
                    else
                    {
                        særtjeneste.ISFPoengAndelForventet = særtjeneste.ABFPoeng;
                        særtjeneste.ISFPoengAndelBeregnet = tf.Poeng.SumABFPoengDeltjenesterISF > 0 ? Math.Round((særtjeneste.ABFPoeng / tf.Poeng.SumABFPoengDeltjenesterISF) * tf.Poeng.ISFPoeng, 3) : 0;
                    }
                }

                // Sum skips null shares. Because each share was rounded separately, this total can
                // be slightly off the pathway's ISF points.
                decimal? sumISFPoengHendelser = tf.Opphold.Sum(o => o.Poeng.ISFPoengAndelBeregnet) + tf.Særtjenester.Sum(s => s.ISFPoengAndelBeregnet);

                // Hva er differansen (avrundingsdifferanser)?
                if (sumISFPoengHendelser != tf.Poeng.ISFPoeng)
                {
                    // Example: three equal events sharing 1.000 point get 0.333 each, summing to
                    // 0.999, so 0.001 is added to the triggering event's share.
                    decimal? tsfPoengDifferanse = tf.Poeng.ISFPoeng - sumISFPoengHendelser;

                    if (tf.IdUtløsendeOpphold != null)
                    {
                        // First throws if the triggering stay's id is not among the pathway's
                        // stays.
                        OppholdPoeng opphold = tf.Opphold.First(o => o.Id == tf.IdUtløsendeOpphold).Poeng;
                        opphold.ISFPoengAndelBeregnet += tsfPoengDifferanse;
                    }

                    if (tf.IdUtløsendeSærtjeneste != null)
                    {
                        Særtjeneste særtjeneste = tf.Særtjenester.First(s => s.Id == tf.IdUtløsendeSærtjeneste);
                        særtjeneste.ISFPoengAndelBeregnet += tsfPoengDifferanse;
                    }
                }
            }
        }
    }
}

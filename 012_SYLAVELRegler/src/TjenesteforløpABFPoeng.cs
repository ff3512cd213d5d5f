/*
 * Sets each service pathway's ABF points equal to its TFG basis points, with no adjustment. The
 * value copied is the one TjenesteforløpTFGBasisPoeng writes, so this rule gives meaningful
 * results only after that one has run. TjenesteforløpISFBeregning later reads ABFPoeng for
 * pathways that count for ISF.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;

namespace SYLAVEL.Regler
{
    public class TjenesteforløpABFPoeng : RegelBase, IRegelTjenesteForløp
    {
        public override Guid Id { get => new Guid("5AF1F5E2-B751-48DB-BDF7-937C8BB95550"); }
        public override string Beskrivelse => "Regel for beregning av ABF-poeng for Tjenesteforløp";
        public override DateTime GyldigFraDato { get => new DateTime(2019, 1, 1); }
        public override DateTime GyldigTilDato { get => new DateTime(2099, 12, 31); }

        public TjenesteforløpABFPoeng() { }
        public TjenesteforløpABFPoeng(int sekvensNummer) : base(sekvensNummer) { }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, List<Særtjeneste> særtjenester, List<Tjenesteforløp> tjenesteforløpListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (Tjenesteforløp tf in tjenesteforløpListe)
            {
                tf.Poeng.ABFPoeng = tf.Poeng.TFGBasisPoeng;
            }
        }
    }
}

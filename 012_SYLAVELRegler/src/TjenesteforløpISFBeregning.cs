/*
 * Sets each service pathway's ISF points to its ABF points when TjenesteforløpErTellendeISF has
 * marked it as counting for ISF, and to 0 otherwise. Its inputs come from that rule and from
 * TjenesteforløpABFPoeng. TjenesteforløpFordelingISFUnderliggendeHendelser later splits the result
 * across the pathway's stays and special services.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;

namespace SYLAVEL.Regler
{
    public class TjenesteforløpISFBeregning : RegelBase, IRegelTjenesteForløp
    {
        public override Guid Id { get => new Guid("631C162E-3CCE-4E0F-89D7-747087B74B64"); }
        public override string Beskrivelse => "Regel for beregning av ISF-poeng for Tjenesteforløp";
        public override DateTime GyldigFraDato { get => new DateTime(2019, 1, 1); }
        public override DateTime GyldigTilDato { get => new DateTime(2099, 12, 31); }

        public TjenesteforløpISFBeregning() { }
        public TjenesteforløpISFBeregning(int sekvensNummer) : base(sekvensNummer) { }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, List<Særtjeneste> særtjenester, List<Tjenesteforløp> tjenesteforløpListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (Tjenesteforløp tf in tjenesteforløpListe)
            {
                tf.Poeng.ISFPoeng = tf.Poeng.ErTellendeISFTjenesteforløp ? tf.Poeng.ABFPoeng : 0;
            }
        }
    }
}

/*
 * Gives each service pathway the municipality number of the event that triggered it. A triggering
 * stay takes precedence, and the triggering special service is used only when there is no
 * triggering stay. When neither is set, Kommunenummer keeps whatever value it already had rather
 * than being cleared.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;

namespace SYLAVEL.Regler
{
    public class TjenesteforløpBostedskommune : RegelBase, IRegelTjenesteForløp
    {
        public override Guid Id { get => new Guid("55FAEE21-21DB-4BB2-A2A6-8F85E302F6B6"); }
        public override string Beskrivelse => "Regel for fastsettelse av pasientens bostedskommune gjeldende for tjenesteforløpet ";
        public override DateTime GyldigFraDato { get => new DateTime(2019, 1, 1); }
        public override DateTime GyldigTilDato { get => new DateTime(2099, 12, 31); }

        public TjenesteforløpBostedskommune() { }
        public TjenesteforløpBostedskommune(int sekvensNummer) : base(sekvensNummer) { }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, List<Særtjeneste> særtjenester, List<Tjenesteforløp> tjenesteforløpListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (Tjenesteforløp tf in tjenesteforløpListe)
            {
                if (tf.UtløsendeOpphold != null)
                {
                    tf.Kommunenummer = tf.UtløsendeOpphold.Kommunenummer;
                }
                else if (tf.UtløsendeSærtjeneste != null)
                {
                    // This branch is reached only when UtløsendeOpphold is null, so a pathway with
                    // both triggers always takes the stay's number.
                    tf.Kommunenummer = tf.UtløsendeSærtjeneste.Kommunenummer;
                }
            }
        }
    }
}

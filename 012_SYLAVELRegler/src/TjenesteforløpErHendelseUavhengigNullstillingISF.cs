/*
 * For each service pathway that counts for ISF, ties its ISF-counting stays and special services
 * to the pathway. They are marked as not independent of it, and their own ISF points are zeroed,
 * so the ISF value is not carried both by the pathway and by its parts.
 * TjenesteforløpFordelingISFUnderliggendeHendelser later gives these events a share of the
 * pathway's ISF points instead. Pathways that do not count, and events that do not count for ISF,
 * are left as they are.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;

namespace SYLAVEL.Regler
{
    public class TjenesteforløpErHendelseUavhengigNullstillingISF : RegelBase, IRegelTjenesteForløp
    {
        public override Guid Id { get => new Guid("70745A4E-B38E-4686-95F4-2A4880D1987D"); }
        public override string Beskrivelse => "Regel for evaluering av hvilke Opphold og Særtjenester hvis poengberegning påvirkes av Tjenesteforløp og nullstilling av deres ISF-poeng";
        public override DateTime GyldigFraDato { get => new DateTime(2019, 1, 1); }
        public override DateTime GyldigTilDato { get => new DateTime(2099, 12, 31); }

        public TjenesteforløpErHendelseUavhengigNullstillingISF() { }
        public TjenesteforløpErHendelseUavhengigNullstillingISF(int sekvensNummer) : base(sekvensNummer) { }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, List<Særtjeneste> særtjenester, List<Tjenesteforløp> tjenesteforløpListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (Tjenesteforløp tf in tjenesteforløpListe)
            {
                // This reads the flag written by TjenesteforløpErTellendeISF, so that rule has to
                // run before this one.
                if (tf.Poeng.ErTellendeISFTjenesteforløp == true)
                {
                    foreach (Opphold opphold in tf.Opphold)
                    {
                        if (opphold.Poeng.ErTellendeISFOpphold)
                        {
                            opphold.Poeng.ErUavhengigAvTjenesteforløpForISFBeregning = false;
                            opphold.Poeng.ISFPoeng = 0;
                        }
                    }

                    foreach (Særtjeneste særtjeneste in tf.Særtjenester)
                    {
                        if (særtjeneste.ErTellendeISFSærtjeneste)
                        {
                            særtjeneste.ErUavhengigAvTjenesteforløpForISFBeregning = false;
                            særtjeneste.ISFPoeng = 0;
                        }
                    }
                }
            }
        }
    }
}

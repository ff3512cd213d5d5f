/*
 * Sets the duration used for pathway grouping by copying, for every pathway in the list, the day
 * count that the duration rule derives from the distinct calendar dates of funding-counted stays
 * and services.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using Konfigurasjon = SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;

namespace SYLAVEL.Regler
{
    public class TjenesteforløpTFGGrupperingVarighet : RegelBase, IRegelTjenesteForløpKonstruksjon
    {
        public Guid Id => new Guid("F587161C-F650-4151-A8ED-0FB57A017856");

        public string Beskrivelse => "Regel for beregning av Tjenesteforløpets varighet til bruk ved TFG-gruppering";

        public DateTime GyldigFraDato => new DateTime(2020, 1, 1);

        public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

        public TjenesteforløpTFGGrupperingVarighet() : base()
        {

        }

        public TjenesteforløpTFGGrupperingVarighet(int sekvensNummer) : base(sekvensNummer)
        {

        }

        /// <summary>
        /// Sets the grouping duration to the funding-relevant day count, so it relies on that count
        /// having been computed before this rule runs.
        /// </summary>
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, List<Særtjeneste> særtjenester, List<Tjenesteforløp> tjenesteforløpListe, List<TjenesteforløpPasientKobling> totalListe, Konfigurasjon.Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var tjenesteforløp in tjenesteforløpListe)
            {
                // The old value is overwritten, not added to. A pathway with no funding-counted
                // stays or services gets zero here, because the counted date list was empty.
                tjenesteforløp.TFGGrupperingVarighet = tjenesteforløp.VarighetDagerISF;
            }
        }
    }
}

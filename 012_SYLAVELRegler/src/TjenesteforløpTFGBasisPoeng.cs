/*
 * Looks up each service pathway's TFG basis points in the user configuration by its TFG code,
 * giving 0 when the code is null or empty. Later rules build on this value: ABF points copy it,
 * and only pathways with positive basis points can count for ISF.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;

namespace SYLAVEL.Regler
{
    public class TjenesteforløpTFGBasisPoeng : RegelBase, IRegelTjenesteForløp
    {
        public override Guid Id { get => new Guid("5EACC14E-FE8F-4E7F-9109-A24D9070ABC1"); }
        public override string Beskrivelse => "Regel for beregning av Tjenesteforløpets TFGBasispoeng ";
        public override DateTime GyldigFraDato { get => new DateTime(2019, 1, 1); }
        public override DateTime GyldigTilDato { get => new DateTime(2099, 12, 31); }

        public TjenesteforløpTFGBasisPoeng() { }
        public TjenesteforløpTFGBasisPoeng(int sekvensNummer) : base(sekvensNummer) { }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, List<Særtjeneste> særtjenester, List<Tjenesteforløp> tjenesteforløpListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (Tjenesteforløp tf in tjenesteforløpListe)
            {
                try
                {
                    tf.Poeng.TFGBasisPoeng = string.IsNullOrEmpty(tf.TFG.TFGKode) ? 0 : konfigurasjon.Brukerkonfigurasjon.FinnTFG(tf.TFG.TFGKode).TFGBasispoeng;
                }
                catch (Exception ex)
                {
                    // Any failure, such as a null TFG object or a failed lookup, is logged with
                    // the pathway id and rethrown unchanged. Processing therefore stops at that
                    // pathway, while pathways handled earlier keep their values.
                    logger.Error($"Det oppstod en feil i tjenesteforløp med id: {tf.Id} ", ex);
                    throw;
                }
            }
        }
    }
}

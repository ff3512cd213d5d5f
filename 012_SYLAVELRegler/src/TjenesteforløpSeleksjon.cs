/*
 * Builds one service pathway for each stay and for each special service, ordered by patient and
 * then by accumulated points. Stays and special services are first wrapped in one shared list of
 * links. Points are then summed per patient and code, and each link is tagged with its group's
 * total. The sorted list finally produces the pathways, which are appended to the given list.
 */
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Logg;
using System;
using System.Linq;
using System.Collections.Generic;

namespace SYLAVEL.Regler
{
    public class TjenesteforløpSeleksjon : RegelBase, IRegelTjenesteForløp
    {
        public Guid Id
        {
            get { return new Guid("33E597B2-BC57-4C89-9A14-C483654160AB"); }
        }
        public string Beskrivelse
        {
            get { return "Regel for seleksjon og prioritering av Opphold og Særtjenester for konstruksjon av Tjenesteforløp"; }
        }
        public DateTime GyldigFraDato
        {
            get { return new DateTime(2019, 01, 01); }
        }
        public DateTime GyldigTilDato
        {
            get { return new DateTime(2019, 12, 31); }
        }
        public TjenesteforløpSeleksjon()
        {
        }
        public TjenesteforløpSeleksjon(int sekvensNummer)
            : base(sekvensNummer)
        {
        }
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, List<Særtjeneste> særtjenester, List<Tjenesteforløp> tjenesteforløpListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            var sammenslåttlisteAvTjenester = new List<TjenesteforløpPasientKobling>();

            // Stay links start with an accumulated sum of 0. A stay whose DRG code is null is left
            // out of grouping below and keeps that 0.
            foreach (var opphold in oppholdsListe)
            {
                var nyTjeneste = new TjenesteforløpPasientKobling() { Pasient = opphold.Pasient, Opphold = opphold, AkkumulertOppholdPoengsum = 0 };
                sammenslåttlisteAvTjenester.Add(nyTjeneste);
            }

            foreach (var særtjeneste in særtjenester)
            {
                var nyTjeneste = new TjenesteforløpPasientKobling() { Pasient = særtjeneste.Pasient, Særtjeneste = særtjeneste, AkkumulertSærtjenestePoengsum = 0 };
                sammenslåttlisteAvTjenester.Add(nyTjeneste);
            }

            // Groups stays by patient number and DRG code, and writes the group total onto every
            // member. For example, two stays of one patient with the same DRG and 1.0 points each
            // both get 2.0.
            sammenslåttlisteAvTjenester.Where(o => o.Opphold?.DRGBeregningResultat?.DRG?.DRGKode != null).GroupBy(o => new { Nr = o.Opphold.Pasient.Nr, DRGKode = o.Opphold.DRGBeregningResultat.DRG.DRGKode }).ToList().ForEach(o =>
            {
                decimal poeng = o.Sum(v => v.Opphold.Poeng.Poengsum);
                foreach (var oe in o)
                {
                    oe.AkkumulertOppholdPoengsum = poeng;
                }
            });

            // Does the same for special services, grouped by patient and STG code and summed over
            // ABF points.
            sammenslåttlisteAvTjenester.Where(s => s.Særtjeneste?.STG?.STGKode != null).GroupBy(s => new { Nr = s.Særtjeneste.Pasient.Nr, STGKode = s.Særtjeneste?.STG.STGKode }).ToList().ForEach(s =>
            {
                decimal poeng = s.Sum(v => v.Særtjeneste.ABFPoeng);
                foreach (var se in s)
                {
                    se.AkkumulertSærtjenestePoengsum = poeng;
                }
            });

            // Sort keys, in order: patient number, group total descending (the stay sum when above
            // 0, otherwise the special-service sum), the item's own points descending, start date,
            // end date, and finally Id. The Id key gives a fixed order when all other keys tie.
            // Continuing the example, the two 2.0 stays sort before a single special service of
            // 1.5.
            foreach (var t in sammenslåttlisteAvTjenester.OrderBy(p => p.Pasient.Nr)
                                                            .ThenByDescending(x => (x.AkkumulertOppholdPoengsum > 0 ? x.AkkumulertOppholdPoengsum : x.AkkumulertSærtjenestePoengsum))
                                                            .ThenByDescending(x => (x.Opphold?.Poeng.Poengsum ?? x.Særtjeneste.ABFPoeng))
                                                            .ThenBy(x => (x.Opphold?.InnDatoTid ?? x.Særtjeneste.PeriodeFraDato))
                                                            .ThenBy(x => (x.Opphold?.UtDatoTid ?? x.Særtjeneste?.PeriodeTilDato))
                                                            .ThenBy(x => (((OppholdSærtjenesteBase)x.Opphold)?.Id ?? ((OppholdSærtjenesteBase)x.Særtjeneste).Id)).ToList())
            {
                // Every link holds exactly one stay or one special service, so each pathway gets a
                // single member.
                var tf = new Tjenesteforløp();
                tf.Pasient = t.Pasient;

                if (t.Opphold != null)
                {
                    tf.Opphold.Add(t.Opphold);
                }
                if (t.Særtjeneste != null)
                {
                    tf.Særtjenester.Add(t.Særtjeneste);
                }

                // The dates come from that single member, taken from the stay if there is one, and
                // otherwise from the special service.
                tf.StartDato = tf.Opphold.Count > 0 ? tf.Opphold[0].InnDatoTid : tf.Særtjenester[0].PeriodeFraDato;
                tf.SluttDato = tf.Opphold.Count > 0 ? tf.Opphold[0].UtDatoTid : tf.Særtjenester[0].PeriodeTilDato;

                // The new pathways are appended, and any entries already in the list are kept.
                tjenesteforløpListe.Add(tf);
            }
        }
    }
}

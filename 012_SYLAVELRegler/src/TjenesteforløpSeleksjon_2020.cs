/*
 * Builds a ranked list of every opphold and særtjeneste, grouped by patient. Each event is wrapped
 * in its own TjenesteforløpPasientKobling. Couplings with the same patient number and the same DRG
 * code (opphold) or STG code (særtjeneste) have their points summed, and that sum is stored on
 * each member of the group. The couplings are then appended to totalListe, sorted so that within
 * each patient the heaviest code groups and events come first.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using Konfigurasjon = SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    public class TjenesteforløpSeleksjon_2020 : RegelBase, IRegelTjenesteForløpKonstruksjon
    {
        public Guid Id => new Guid("B2620FD0-A82C-476B-9197-9425D23FE2FB");

        public string Beskrivelse => "Regel for seleksjon og prioritering av Opphold og Særtjenester for konstruksjon av Tjenesteforløp";

        public DateTime GyldigFraDato => new DateTime(2020, 1, 1);

        public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

        public TjenesteforløpSeleksjon_2020() : base()
        {

        }

        public TjenesteforløpSeleksjon_2020(int sekvensNummer) : base(sekvensNummer)
        {

        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, List<Særtjeneste> særtjenester, List<Tjenesteforløp> tjenesteforløpListe, List<TjenesteforløpPasientKobling> totalListe, Konfigurasjon.Konfigurasjon konfigurasjon, ILogger logger)
        {
            // Holds one coupling per event. The accumulated sums start at zero and stay zero for
            // events without a DRG or STG code.
            var oppholdOgSærtjenestePasientKoblingListe = new List<TjenesteforløpPasientKobling>();

            // Seleksjon av Opphold
            foreach (var opphold in oppholdsListe)
            {
                var oppholdPasientKobling = new TjenesteforløpPasientKobling()
                {
                    Pasient = opphold.Pasient,
                    Opphold = opphold,
                    AkkumulertOppholdPoengsum = 0M
                };

                oppholdOgSærtjenestePasientKoblingListe.Add(oppholdPasientKobling);
            }

            // Seleksjon av Særtjenester
            foreach (var særtjeneste in særtjenester)
            {
                var særtjenestePasientKobling = new TjenesteforløpPasientKobling()
                {
                    Pasient = særtjeneste.Pasient,
                    Særtjeneste = særtjeneste,
                    AkkumulertSærtjenestePoengsum = 0M
                };

                oppholdOgSærtjenestePasientKoblingListe.Add(særtjenestePasientKobling);
            }



            // Akkumulering av opphold per pasient
            var oppholdPasientKoblingGrupper = oppholdOgSærtjenestePasientKoblingListe
                .Where(o => o.Opphold?.DRGBeregningResultat?.DRG?.DRGKode != null)
                .GroupBy(o => new { o.Opphold.Pasient.Nr, o.Opphold.DRGBeregningResultat.DRG.DRGKode })
                .ToList();

            // Example: two opphold for patient Nr 7 with the same DRG code and Poengsum 1.2 and
            // 0.8 both get AkkumulertOppholdPoengsum 2.0.
            oppholdPasientKoblingGrupper.ForEach(o =>
            {
                var akkumulertOppholdPoengsum = o.Sum(v => v.Opphold.Poeng.Poengsum);

                foreach (var tpPasientKobling in o)
                {
                    tpPasientKobling.AkkumulertOppholdPoengsum = akkumulertOppholdPoengsum;
                }
            });


            // Akkumulering av særtjenester per pasient
            var særtjenestePasientKoblingGrupper = oppholdOgSærtjenestePasientKoblingListe
                .Where(s => s.Særtjeneste?.STG?.STGKode != null)
                .GroupBy(s => new { s.Særtjeneste.Pasient.Nr, s.Særtjeneste?.STG.STGKode })
                .ToList();

            // Same scheme for særtjenester, summing ABFPoeng per patient number and STG code into
            // AkkumulertSærtjenestePoengsum.
            særtjenestePasientKoblingGrupper.ForEach(s =>
            {
                var akkumulertSærtjenestePoengsum = s.Sum(v => v.Særtjeneste.ABFPoeng);

                foreach (var tpPasientKobling in s)
                {
                    tpPasientKobling.AkkumulertSærtjenestePoengsum = akkumulertSærtjenestePoengsum;
                }
            });
            // Appends rather than replaces, so totalListe keeps any entries it already had. Within
            // a patient, a coupling with a positive opphold sum ranks by that sum, otherwise by
            // its særtjeneste sum. Ties fall to the event's own points (descending), then start,
            // end and Id (ascending). Continuing the example, a third opphold with another DRG
            // code and 1.5 points ranks after both 2.0 couplings, which order 1.2 then 0.8. A null
            // end date sorts before any date.
            totalListe.AddRange(oppholdOgSærtjenestePasientKoblingListe
                .OrderBy(p => p.Pasient.Nr)
                .ThenByDescending(x => x.AkkumulertOppholdPoengsum > 0 ? x.AkkumulertOppholdPoengsum : x.AkkumulertSærtjenestePoengsum)
                .ThenByDescending(x => x.Opphold?.Poeng.Poengsum ?? x.Særtjeneste.ABFPoeng)
                .ThenBy(x => x.Opphold?.InnDatoTid ?? x.Særtjeneste.PeriodeFraDato)
                .ThenBy(x => x.Opphold?.UtDatoTid ?? x.Særtjeneste?.PeriodeTilDato)
                .ThenBy(x => x.Opphold?.Id ?? x.Særtjeneste.Id)
                .ToList());
        }
    }
}

/*
 * Sets each tjenesteforløp's VarighetDager and VarighetDagerISF to the number of distinct calendar
 * days covered by its opphold and særtjenester. VarighetDagerISF counts only the opphold and
 * særtjenester flagged as ISF-tellende. Utfør expands every period into single days through
 * HentDatoer, pools them per tjenesteforløp and counts them without duplicates, so a day covered
 * by several periods counts once.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using Konfigurasjon = SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    public class TjenesteforløpBeregningVarighet : RegelBase, IRegelTjenesteForløp
    {
        public override Guid Id => new Guid("D601F88D-913E-4D63-8696-9A7A2F11D5F8");

        public override string Beskrivelse => "Regel for beregning av Tjenesteforløpets varighet";

        public override DateTime GyldigFraDato => new DateTime(2020, 1, 1);

        public override DateTime GyldigTilDato => new DateTime(2099, 12, 31);

        public TjenesteforløpBeregningVarighet() : base()
        {

        }

        public TjenesteforløpBeregningVarighet(int sekvensNummer) : base(sekvensNummer)
        {

        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, List<Særtjeneste> særtjenester, List<Tjenesteforløp> tjenesteforløpListe, Konfigurasjon.Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var tjenesteforløp in tjenesteforløpListe)
            {
                var datoer = new List<DateTime>();

                // All opphold and særtjenester contribute here, whatever their ISF flag; the two
                // ISF loops below repeat the expansion for the flagged subset only.
                foreach (var opphold in tjenesteforløp.Opphold)
                {
                    var datesInOpphold = HentDatoer(opphold.InnDatoTid, opphold.UtDatoTid);
                    datoer.AddRange(datesInOpphold);
                }

                foreach (var særtjeneste in tjenesteforløp.Særtjenester)
                {
                    var datesInSærtjeneste = HentDatoer(særtjeneste.PeriodeFraDato, særtjeneste.PeriodeTilDato);
                    datoer.AddRange(datesInSærtjeneste);
                }

                var datoerIS = new List<DateTime>();

                foreach (var opphold in tjenesteforløp.Opphold.Where(o => o.Poeng.ErTellendeISFOpphold))
                {
                    var datesInISOpphold = HentDatoer(opphold.InnDatoTid, opphold.UtDatoTid);
                    datoerIS.AddRange(datesInISOpphold);
                }

                foreach (var særtjeneste in tjenesteforløp.Særtjenester.Where(s => s.ErTellendeISFSærtjeneste))
                {
                    var datesInISSærtjeneste = HentDatoer(særtjeneste.PeriodeFraDato, særtjeneste.PeriodeTilDato);
                    datoerIS.AddRange(datesInISSærtjeneste);
                }


                // Distinct makes overlaps count once: opphold 1–3 March and 3–5 March give six
                // dates but five days.
                tjenesteforløp.VarighetDager = datoer.Distinct().Count();
                tjenesteforløp.VarighetDagerISF = datoerIS.Distinct().Count();
            }
        }

        /// <summary>
        /// Returns one midnight date for each calendar day from the start date through the end
        /// date. The start is cut to its date but the end keeps its time, so start 1 March 14:00
        /// and end 3 March 09:00 give 1, 2 and 3 March. A null end makes the lifted comparison
        /// false, so the result is empty, as it is when the end falls before the start day.
        /// </summary>
        public DateTime[] HentDatoer(DateTime startDate, DateTime? endDate)
        {
            var datoer = new List<DateTime>();

            for (var date = startDate.Date; date <= endDate; date = date.AddDays(1))
            {
                datoer.Add(date);
            }

            return datoer.ToArray();
        }
    }
}

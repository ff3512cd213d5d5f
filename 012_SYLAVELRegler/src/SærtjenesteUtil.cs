using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Model;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Helpers shared by the special-service rules: the period a service falls in, from the STG's
    /// period type (Måned, Tertial, År; any other type spans the dates given), and the code pairs
    /// and comma lists that the STG grouping uses.
    /// </summary>
    public static class SærtjenesteUtil
    {
        /// <summary>
        /// The number of the period that the settlement date (tilDato) falls in: the month, the
        /// tertial (1-3) or the year; null for any other period type.
        /// </summary>
        public static int? FinnSærtjenestePeriode(DateTime fraDato, DateTime tilDato, string periodetype)
        {
            switch (periodetype?.ToLowerInvariant())
            {
                case "måned": return tilDato.Month;
                case "tertial": return (tilDato.Month - 1) / 4 + 1;
                case "år": return tilDato.Year;
                default: return null;
            }
        }

        public static DateTime FinnSærtjenesteFraDato(DateTime fraDato, DateTime tilDato, string periodetype)
        {
            switch (periodetype?.ToLowerInvariant())
            {
                case "måned": return new DateTime(tilDato.Year, tilDato.Month, 1);
                case "tertial": return new DateTime(tilDato.Year, ((tilDato.Month - 1) / 4) * 4 + 1, 1);
                case "år": return new DateTime(tilDato.Year, 1, 1);
                default: return fraDato;
            }
        }

        public static DateTime FinnSærtjenesteTilDato(DateTime fraDato, DateTime tilDato, string periodetype)
        {
            var periodeFraDato = FinnSærtjenesteFraDato(fraDato, tilDato, periodetype);
            switch (periodetype?.ToLowerInvariant())
            {
                case "måned": return periodeFraDato.AddMonths(1).AddDays(-1);
                case "tertial": return periodeFraDato.AddMonths(4).AddDays(-1);
                case "år": return periodeFraDato.AddYears(1).AddDays(-1);
                default: return tilDato;
            }
        }

        /// <summary>
        /// The condition's code pair as DRGBeregningLagKodeLister makes it: codes by number, ATC
        /// codes left out, the first as D and the second as M. Null when no code is left.
        /// </summary>
        public static List<Kodepar> LagKodeparliste(Tilstand tilstand)
        {
            var koder = (tilstand.Koder ?? new List<Kode>()).Where(k => k.Kodeverk != Konstanter.KodeverktypeATC).OrderBy(k => k.KodeNr).ToList();
            if (koder.Count == 0)
            {
                return null;
            }
            return new List<Kodepar> { new Kodepar { D = koder[0].Verdi, M = koder.Count > 1 ? koder[1].Verdi : null } };
        }

        /// <summary>
        /// D and M of each pair in turn, padded with empty fields or cut to lengde fields, as
        /// DRGBeregningLagKodeLister writes the DRG grouping string.
        /// </summary>
        public static string LagKommaseparertStrengMedDiagnosekoder(List<Kodepar> kodepar, int lengde)
        {
            return LagKommaseparertStrengMedProsedyrekoder(kodepar.SelectMany(k => new[] { k.D, k.M }).ToList(), lengde);
        }

        public static string LagKommaseparertStrengMedProsedyrekoder(List<string> prosedyrekoder, int lengde)
        {
            using (var kodeLister = new DRGBeregningLagKodeLister(null))
            {
                return kodeLister.LagKommaseparertStreng(prosedyrekoder, lengde);
            }
        }
    }
}

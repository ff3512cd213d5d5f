/*
 * Holds a municipality number and name with the date range in which it is valid. It can be built
 * from values or parsed from a semicolon-separated row.
 */
using System;

namespace SYLAVEL.Model.Konfigurasjon
{
    public class Kommune
    {
        public long Id { get; set; }
        public string Nummer { get; set; }
        public string Navn { get; set; }
        public DateTime GyldigFraDato { get; set; }
        public DateTime GyldigTilDato { get; set; }

        public Kommune()
        {
        }

        public Kommune(string nummer, string navn, DateTime gyldigFraDato, DateTime gyldigTilDato)
        {
            Nummer = nummer;
            Navn = navn;
            GyldigFraDato = gyldigFraDato;
            GyldigTilDato = gyldigTilDato;
        }

        /// <summary>
        /// Fields 2 and 3 must match the dd.MM.yyyy pattern exactly, with two-digit day and month
        /// and a four-digit year. Otherwise ParseExact throws FormatException. The null format
        /// provider means the current culture is used.
        /// </summary>
        public Kommune(string rad)
        {
            var kommuneData = rad.Split(';');
            Nummer = kommuneData[0];
            Navn = kommuneData[1];
            GyldigFraDato = DateTime.ParseExact(kommuneData[2], "dd.MM.yyyy", null);
            GyldigTilDato = DateTime.ParseExact(kommuneData[3], "dd.MM.yyyy", null);
        }

    }
}

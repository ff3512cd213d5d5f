/*
 * Parses a row linking an organisation number to a DRG service type.
 */
using System;

namespace SYLAVEL.Model.Konfigurasjon
{
    public class EnhetOgDRGKombinasjoner
    {
        public long Id { get; set; }
        public string DRGTjenestetype { get; set; }
        public string Organisasjonsnummer { get; set; }

        public EnhetOgDRGKombinasjoner() { }

        /// <summary>
        /// Reads field 0 and field 2 and ignores field 1, so the row needs at least three fields.
        /// </summary>
        public EnhetOgDRGKombinasjoner(string rad)
        {
            var enhetOgDrgKombinasjon = rad.Split(';');
            Organisasjonsnummer = enhetOgDrgKombinasjon[0];
            DRGTjenestetype = enhetOgDrgKombinasjon[2];
        }
    }
}

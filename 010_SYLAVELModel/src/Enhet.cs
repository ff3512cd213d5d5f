using System;
using System.Xml.Linq;

namespace SYLAVEL.Model
{
    public class Enhet
    {
        public long Id { get; set; }

        /// <summary>
        /// Enhetens type (se kodeverk). 3 = tjenesteenhet, 7 = avdeling.
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// Offisiell, nasjonalt definert 3-sifret avdelingskode
        /// </summary>
        public string OffisiellAvdelingskode { get; set; }

        /// <summary>
        /// Bestemmer om en behandling gitt i en avdeling skal være gyldig for takstberegning for egenbetaling og fri behandlingsrett. 0 = Resultat uten betaling 1 = Resultat i ISF 2 = Påbegynt/avbrutt behandling.
        /// </summary>
        public int? ISFRefusjon { get; set; }

        public Episode Episode { get; set; }

        public Enhet()
        {

        }

        /// <summary>
        /// Type is read from the reference element and the other two values from the unit element,
        /// so both must be supplied.
        /// </summary>
        public Enhet(XElement refenhet, XElement enhet)
        {
            // A missing typeEnhet attribute throws NullReferenceException, and a non-numeric value
            // throws FormatException.
            Type = Convert.ToInt32(refenhet.Attribute("typeEnhet").Value);
            // An absent or valueless isfRefusjon attribute leaves the value null instead of 0, and
            // 0 is a meaningful value.
            ISFRefusjon = XmlHelper.HarAttributtVerdi(enhet, "isfRefusjon") ? Convert.ToInt32(enhet.Attribute("isfRefusjon").Value) : new int?();
            // A missing code is stored as null, not as an empty string.
            OffisiellAvdelingskode = XmlHelper.HarAttributtVerdi(enhet, "offAvdKode") ? enhet.Attribute("offAvdKode").Value : null;
        }
    }
}

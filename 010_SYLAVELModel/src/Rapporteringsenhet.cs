/*
 * Reporting unit that takes a counter Id when built empty; the XML constructor only reads
 * institusjonID into Rapporteringsenhetsnummer, leaving Id at 0 and Foretaksnummer null.
 */
using System.Xml.Linq;

namespace SYLAVEL.Model
{
    public class Rapporteringsenhet
    {
        public Rapporteringsenhet()
        {
            Id = IdTeller++;
        }

        public Rapporteringsenhet(XElement rapporteringsenhet)
        {
            Rapporteringsenhetsnummer = rapporteringsenhet.Attribute("institusjonID").Value;
        }

        static Rapporteringsenhet()
        {
            IdTeller = 1;
        }

        public long Id { get; set; }
        public string Rapporteringsenhetsnummer { get; set; }
        public string Foretaksnummer { get; set; }

        private static long IdTeller { get; set; }
    }
}

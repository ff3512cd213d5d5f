/*
 * Patient record with a process-wide Id counter; the XML constructor reads the pasientNr,
 * fodselsar and kjonn attributes, converting the last two to integers.
 */
using System;
using System.Xml.Linq;

namespace SYLAVEL.Model
{
    public class Pasient
    {
        static Pasient()
        {
            IdTeller = 1;
        }

        public Pasient()
        {
            Id = IdTeller++;
        }

        /// <summary>
        /// Does not draw from the counter, so Id stays 0; a missing attribute makes Attribute
        /// return null and .Value throw.
        /// </summary>
        public Pasient(XElement pasient)
        {
            Nr = pasient.Attribute("pasientNr").Value;
            Fødselsår = Convert.ToInt32(pasient.Attribute("fodselsar").Value);
            KjønnKode = Convert.ToInt32(pasient.Attribute("kjonn").Value);
        }

        public long Id { get; set; }
        public string Nr { get; set; }
        public int Fødselsår { get; set; }
        public int KjønnKode { get; set; }

        private static long IdTeller { get; set; }
    }
}

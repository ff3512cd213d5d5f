/*
 * One code with its number, value and code system, readable from an XML element's attributes.
 */
using System;
using System.Xml.Linq;

namespace SYLAVEL.Model
{
    public class Kode
    {
        public long Id { get; set; }
        public int KodeNr { get; set; }
        public string Verdi { get; set; }
        public string Kodeverk { get; set; }

        public Kode()
        {
        }

        /// <summary>
        /// A missing attribute makes .Value throw; a non-numeric kodeNr makes Convert.ToInt32
        /// throw.
        /// </summary>
        public Kode(XElement kode)
        {
            KodeNr = Convert.ToInt32(kode.Attribute("kodeNr").Value);
            Verdi = kode.Attribute("kodeVerdi").Value;
            Kodeverk = kode.Attribute("Kodeverk").Value;
        }
    }
}

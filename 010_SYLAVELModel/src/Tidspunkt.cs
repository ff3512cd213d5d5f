/*
 * Typed time point read from XML: tidspunkt is parsed with DateTime.Parse under the current
 * culture and typeTidspunkt as an integer.
 */
using System;
using System.Xml.Linq;

namespace SYLAVEL.Model
{
    public class Tidspunkt
    {
        public Tidspunkt()
        {
            
        }

        public Tidspunkt(XElement tidspunkt)
        {
            Verdi = DateTime.Parse(tidspunkt.Attribute("tidspunkt").Value);
            Type = Convert.ToInt32(tidspunkt.Attribute("typeTidspunkt").Value);
        }

        public long Id { get; set; }
        public DateTime Verdi { get; set; }
        public int Type { get; set; }
    }
}

/*
 * Procedure with a number, built empty, from an XML prosNr attribute, or from a
 * semicolon-separated row.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Model
{
    public class Prosedyre : TilstandProsedyreBase
    {
        public int ProsedyreNr { get; set; }

        public Prosedyre()
        {
            
        }

        public Prosedyre(XElement prosedyre)
        {
            ProsedyreNr = Convert.ToInt32(prosedyre.Attribute("prosNr").Value);
        }

        /// <summary>
        /// Row fields: 0 episode Id, 1 ProsedyreNr, 2 KodeNr, 3 Verdi, 4 Kodeverk; "12;3;40;a;b"
        /// gives episode 12, procedure 3, code 40 with Verdi a and Kodeverk b. Fewer than five
        /// fields throws.
        /// </summary>
        public Prosedyre(string rad)
        {
            string[] verdier = rad.Split(';');

            ProsedyreNr = Convert.ToInt32(verdier[1]);

            Koder = new List<Kode>
            {
                new Kode
                {
                    KodeNr = Convert.ToInt32(verdier[2]),
                    Kodeverk = verdier[4],
                    Verdi = verdier[3]
                }
            };

            // A new Episode holding only the Id, not a reference to an existing episode object.
            OpphavEpisode = new Episode
            {
                Id = Convert.ToInt32(verdier[0])
            };
        }
    }
}

/*
 * Condition with number, optional axis and codes, built empty, from XML or from a
 * semicolon-separated row; every constructor sets ErHovedtilstand to false.
 */
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace SYLAVEL.Model
{
    public class Tilstand : TilstandProsedyreBase
    {
        public Tilstand()
        {
            ErHovedtilstand = false;
        }

        public Tilstand(XElement tilstand)
        {
            TilstandNr = Convert.ToInt32(tilstand.Attribute("tilstNr").Value);
            // Akse is null when the attribute is absent or empty.
            Akse = XmlHelper.HarAttributtVerdi(tilstand, "akse") ? Convert.ToInt32(tilstand.Attribute("akse").Value) : (int?)null;
            ErHovedtilstand = false;
        }

        /// <summary>
        /// Row fields: 0 episode Id, 1 TilstandNr, 2 Akse, 3 KodeNr, 4 Verdi, 5 Kodeverk. An empty
        /// field 2 gives a null Akse, and an empty field 3 gives no codes without reading 4 and 5,
        /// so "5;2;;" is enough.
        /// </summary>
        public Tilstand(string rad)
        {
            string[] verdier = rad.Split(';');

            TilstandNr = Convert.ToInt32(verdier[1]);
            Akse = string.IsNullOrEmpty(verdier[2]) ? (int?)null : Convert.ToInt32(verdier[2]);
            Koder = string.IsNullOrEmpty(verdier[3]) ? new List<Kode>() : new List<Kode>
            {
                new Kode
                {
                    KodeNr = Convert.ToInt32(verdier[3]),
                    Kodeverk = verdier[5],
                    Verdi = verdier[4]
                }
            };

            // Only the episode Id is set on a new Episode object.
            OpphavEpisode = new Episode
            {
                Id = Convert.ToInt32(verdier[0])
            };

            ErHovedtilstand = false;
        }

        public bool? ErHovedtilstand { get; set; }
        public int? Akse { get; set; }
        public int TilstandNr { get; set; }
    }
}

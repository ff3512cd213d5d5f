using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace SYLAVEL.Model
{
    public class Kontakt
    {
        public long Id { get; set; }
       
        /// <summary>
        /// Kontaktens type.
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// Aktivitetens sted.
        /// 1 = Egen helseinstitusjon, 2 = Ekstern instans, 3 = Telemedisinsk hos lege, 4 = Hjemme, 5 = Hentet av ambulanse, 6 = Telemedisinsk hos pasient, 9 = Annet sted
        /// </summary>
        public int Aktivitetssted { get; set; }
        
        /// <summary>
        /// Aktivitetstype av polikliniske aktiviteter.
        /// </summary>
        public int? Aktivitetstype { get; set; }

        /// <summary>
        /// Ikke-pasientrettede tjenester til individ-, system- eller virksomhetsnivå.
        /// </summary>
        public int? IndirekteAktivitet { get; set; }

        public List<Helseperson> Helsepersoner { get; set; }
        public List<Takst> Takster { get; set; }

        public Kontakt()
        {
        }

        public Kontakt(XElement kontakt)
        {
            // kontaktType and stedAktivitet are required and throw if missing. The two activity
            // fields become null when the attribute is absent or has no value.
            Type = Convert.ToInt32(kontakt.Attribute("kontaktType").Value);
            Aktivitetssted = Convert.ToInt32(kontakt.Attribute("stedAktivitet").Value);
            Aktivitetstype = XmlHelper.HarAttributtVerdi(kontakt, "polkonAktivitet") ? Convert.ToInt32(kontakt.Attribute("polkonAktivitet").Value) : new int?();
            IndirekteAktivitet = XmlHelper.HarAttributtVerdi(kontakt, "polIndir") ? Convert.ToInt32(kontakt.Attribute("polIndir").Value) : new int?();
        }
    }
}

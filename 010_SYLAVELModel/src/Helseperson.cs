using System;
using System.Xml.Linq;


namespace SYLAVEL.Model
{
    /// <summary>
    /// Helsepersonell som har gjort det medisinske vurderingsarbeidet for utføring av pasientens lagtilstand eller prosedyre.
    /// </summary>
    public class Helseperson
    {

        /// <summary>
        /// The numbers have gaps because they follow the external code list.
        /// Enums.UtførendeHelsepersonell_2024 has the longer list.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Helsepersonellets utdanning/rolle.
        /// | 1 | Lege med autorisasjon og spesialistgodkjenning |
        /// | 2 | Sykepleier |
        /// | 3 | Pedagog |
        /// | 4 | Psykolog |
        /// | 5 | Sosionom |
        /// | 6 | Barnevernspedagog |
        /// | 7 | Vernepleier |
        /// | 8 | Jordmor |
        /// | 11 | Audiograf |
        /// | 13 | Ergoterapeut |
        /// | 14 | Fysioterapeut |
        /// | 15 | Klinisk ernæringsfysiolog |
        /// | 17 | Tannlege |
        /// | 18 | Ortoptist |
        /// | 20 | Klinisk farmasøyt |
        /// | 22 | Genetiker |
        /// | 23 | Logoped |
        /// | 25 | Optiker |
        /// | 29 | Stråleterapeut |
        /// | 31 | Medisinstudent med lisens |
        /// </summary>
        public int UtførendeHelsepersonell { get; set; }

        /// <summary>
        /// Hvilke(n) helsepersonell som er ansvarlige for pasientens lagtilstand eller prosedyre.
        /// | 1 | Ansvarlig |
        /// </summary>
        public int? Rolle { get; set; }

        public Episode OpphavEpisode { get; set; }

        public Helseperson()
        {
        }

        /// <summary>
        /// polUtforende is required, and a missing attribute throws an exception. An absent rolle
        /// gives null; when it is present, 1 means responsible.
        /// </summary>
        public Helseperson(XElement helseperson)
        {
            UtførendeHelsepersonell = Convert.ToInt32(helseperson.Attribute("polUtforende").Value);
            Rolle = XmlHelper.HarAttributtVerdi(helseperson, "rolle") ? Convert.ToInt32(helseperson.Attribute("rolle").Value) : new int?();
        }
    }
}

/*
 * Tariff line keeping its number as text, read from the takstnummer attribute; Id and
 * OpphavEpisode are not set by either constructor.
 */
using System.Xml.Linq;

namespace SYLAVEL.Model
{
    public class Takst
    {
        public Takst()
        {
        }

        public Takst(XElement takst)
        {
            Takstnummer = takst.Attribute("takstnummer").Value;
        }

        public long Id { get; set; }
        public string Takstnummer { get; set; }

        public Episode OpphavEpisode { get; set; }
    }
}

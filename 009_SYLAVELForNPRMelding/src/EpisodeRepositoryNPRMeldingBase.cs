/*
 * Shared helpers that turn one Episode XML element into the parts of an Episode model, for use by
 * the version-specific loaders. Each helper searches descendants by local name, so XML namespaces
 * do not affect matching. The model objects are built through constructors that take the matching
 * element, and every list keeps document order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using SYLAVEL.Model;

namespace SYLAVEL.ForNPRMelding
{
	public class EpisodeRepositoryNPRMeldingBase
	{
        /// <summary>
        /// Each RefEnhet in the episode is paired with the Enhet from the given list whose enhetID
        /// matches. First throws if no Enhet matches, and if several match, the first one is used.
        /// </summary>
        protected List<Enhet> OpprettEnheter(List<XElement> enheterXml, XElement episodeXml)
        {
            return episodeXml.Descendants()
                .Where(e => e.Name.LocalName == "RefEnhet")
                .Select(refenhetXml => new { refenhetXml, enhetXml = enheterXml.First(p => p.Attribute("enhetID").Value == refenhetXml.Attribute("enhetID").Value) })
                .Select(e => new Enhet(e.refenhetXml, e.enhetXml))
                .ToList();
        }

        protected List<Prosedyre> OpprettProsedyrer(XElement episodeXml)
        {
            var prosedyreXmler = episodeXml.Descendants().Where(e => e.Name.LocalName == "Prosedyre");
            var prosedyrer = new List<Prosedyre>();

            foreach (var prosedyreXml in prosedyreXmler)
            {
                var prosedyre = new Prosedyre(prosedyreXml);
                var koder = prosedyreXml.Descendants().Where(e => e.Name.LocalName == "Kode");
                // The Kode elements are searched only inside this Prosedyre, so each procedure
                // gets its own codes and no others.
                prosedyre.Koder = koder.Select(kodeXml => new Kode(kodeXml)).ToList();
                prosedyrer.Add(prosedyre);
            }
            return prosedyrer;
        }

        protected List<Tilstand> OpprettTilstander(XElement episodeXml)
        {
            var tilstandXmler = episodeXml.Descendants().Where(e => e.Name.LocalName == "Tilstand");
            var tilstander = new List<Tilstand>();

            foreach (var tilstandXml in tilstandXmler)
            {
                var tilstand = new Tilstand(tilstandXml);
                var koder = tilstandXml.Descendants().Where(e => e.Name.LocalName == "Kode");
                tilstand.Koder = koder.Select(kodeXml => new Kode(kodeXml)).ToList();
                tilstander.Add(tilstand);
            }
            return tilstander;
        }
        
		protected Avdelingsopphold OpprettAvdelingsopphold(XElement episodeXml)
		{
			IEnumerable<XElement> avdelingsoppholdXml = episodeXml.Descendants().Where(e => e.Name.LocalName == "AvdOpp");

			// Only the presence of an AvdOpp element matters here. Any match gives a new, empty
			// Avdelingsopphold and no match gives null, so callers must allow a null value.
			if (avdelingsoppholdXml.Any())
				return new Avdelingsopphold();
			
			return null;
		}

		protected Kontakt OpprettKontakt(XElement episodeXml)
		{
			bool inneholderIkkeKontakt = episodeXml.Descendants().All(e => e.Name.LocalName != "Kontakt");

			if (inneholderIkkeKontakt)
				return null;

			IEnumerable<XElement> kontaktXml = episodeXml.Descendants().Where(e => e.Name.LocalName == "Kontakt");

			// Only the first Kontakt is used. Its Helseperson and Takst lists come from inside
			// that element alone and are empty rather than null when it has none.
			XElement kontaktXmlENode = kontaktXml.First();
			var kontakt = new Kontakt(kontaktXmlENode);

			IEnumerable<XElement> helsepersonXml = kontaktXmlENode.Descendants().Where(e => e.Name.LocalName == "Helseperson");
			
			kontakt.Helsepersoner = helsepersonXml.Select(helsepersonXmlItem => new Helseperson(helsepersonXmlItem)).ToList();

			IEnumerable<XElement> takstXml = kontaktXmlENode.Descendants().Where(e => e.Name.LocalName == "Takst");
			kontakt.Takster = takstXml.Select(takstXmlItem => new Takst(takstXmlItem)).ToList();

			return kontakt;
		}

	    /// <summary>
	    /// The parameter is an XContainer, so this accepts a whole document as well as a single
	    /// episode element.
	    /// </summary>
	    protected List<Tidspunkt> OpprettTidspunkter(XContainer episodeXml)
		{
			IEnumerable<XElement> tidspunktXml = episodeXml.Descendants().Where(e => e.Name.LocalName == "Tidspunkt");
			return tidspunktXml.Select(tidspunktXmlItem => new Tidspunkt(tidspunktXmlItem)).ToList();
		}
	}
}

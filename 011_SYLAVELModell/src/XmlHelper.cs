/*
 * Checks whether an XML element has a given attribute carrying a non-empty value.
 */
using System.Xml.Linq;

namespace SYLAVEL.Modell;

internal class XmlHelper
{
    internal static bool HarAttributtVerdi(XElement element, string attributtNavn)
    {
        var attribute = element.Attribute(attributtNavn);
        // A missing attribute and an attribute with an empty value both give false.
        if (attribute == null)
        {
            return false;
        }

        return !string.IsNullOrEmpty(attribute.Value);
    }
}

/*
 * Returns true only when the attribute exists and its value is not empty; whitespace still counts
 * as a value.
 */
using System.Xml.Linq;

namespace SYLAVEL.Model
{
    internal class XmlHelper
    {
        internal static bool HarAttributtVerdi(XElement element, string attributtNavn)
        {
            var attributt = element.Attribute(attributtNavn);

            if (attributt == null)
                return false;

            return !string.IsNullOrEmpty(attributt.Value);
        }
    }
}

/*
 * Search widths whose XmlEnum text matches the member names exactly.
 */
using System.Xml.Serialization;

namespace PRIBEZA.App.Models.ABNLookup
{
    public enum SearchWidth
    {
        [XmlEnum("Typical")]
        Typical,
        [XmlEnum("Narrow")]
        Narrow
    }
}

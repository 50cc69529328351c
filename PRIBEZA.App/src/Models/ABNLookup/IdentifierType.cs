/*
 * Identifier types; XmlEnum makes XmlSerializer match the exact text "ABN" or "ASIC".
 */
using System.Xml.Serialization;

namespace PRIBEZA.App.Models.ABNLookup
{
    public enum IdentifierType
    { 
        [XmlEnum("ABN")]
        ABN,
        [XmlEnum("ASIC")]
        ASIC
    }
}

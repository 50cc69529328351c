/*
 * XmlEnum maps mixed-case XML text such as "Replaced" to each status, while Description holds an
 * upper-case label such as "REPLACED".
 */
using System.Xml.Serialization;
using PRIBEZA.App.Attributes;

namespace PRIBEZA.App.Models.ABNLookup
{
    public enum IdentiferStatus
    {
        [XmlEnum("Active")]
        [Description("ACTIVE")]
        Active,
        [XmlEnum("Cancelled")]
        [Description("CANCELLED")]
        Cancelled,
        [XmlEnum("Replaced")]
        [Description("REPLACED")]
        Replaced
    }
}

/*
 * Alert severities numbered 0 (None) to 4 (Error) in declared order; XmlEnum Name keeps the XML
 * text equal to each member name.
 */
using System.Xml.Serialization;

namespace PRIBEZA.App.Models
{
    public enum AlertLevel
    {
        [XmlEnum(Name = "None")]
        None,
        [XmlEnum(Name = "Information")]
        Information,
        [XmlEnum(Name = "Success")]
        Success,
        [XmlEnum(Name = "Warning")]
        Warning,
        [XmlEnum(Name = "Error")]
        Error
    }
}

/*
 * Response item kinds numbered 1 to 3, with XML text equal to the member names; 0 names no member.
 */
using System.Xml.Serialization;

namespace PRIBEZA.App.Models
{
    public enum ResponseItemType
    {
        [XmlEnum(Name = "Positive")]
        Positive = 1,

        [XmlEnum(Name = "Negative")]
        Negative = 2,

        [XmlEnum(Name = "Neutral")]
        Neutral = 3
    }
}

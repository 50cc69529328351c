/*
 * Message button layouts with explicit values 1 to 6 and Custom at 99; XmlEnum names equal the
 * member names. No member has 0, so default(MessageType) names none of them.
 */
using System.Xml.Serialization;

namespace PRIBEZA.App.Models
{
    public enum MessageType
    {
        [XmlEnum(Name = "OK")]
        OK = 1,

        [XmlEnum(Name = "OkCancel")]
        OkCancel = 2,

        [XmlEnum(Name = "YesNo")]
        YesNo = 3,

        [XmlEnum(Name = "ContinueCancel")]
        ContinueCancel = 4,

        [XmlEnum(Name = "LeaveCancel")]
        LeaveCancel = 5,

        [XmlEnum(Name = "InlineAlert")]
        InlineAlert = 6,

        [XmlEnum(Name = "Custom")]
        Custom = 99,
    }
}

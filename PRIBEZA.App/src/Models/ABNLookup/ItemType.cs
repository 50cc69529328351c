/*
 * Name kinds whose XmlEnum gives the XML text XmlSerializer matches, while Description holds a
 * separate label. Several XML names start lower-case, so "businessName" maps to BusinessName; the
 * match is case-sensitive, so "BusinessName" in XML would not map to any member.
 */
using System.Xml.Serialization;
using PRIBEZA.App.Attributes;

namespace PRIBEZA.App.Models.ABNLookup
{
    public enum ItemType
    {
        [XmlEnum("AWEFName")]
        [Description("AWEF name")]
        AWEFName,
        [XmlEnum("PBIEName")]
        [Description("PBIE name")]
        PBIEName,
        [XmlEnum("businessName")]
        [Description("Business name")]
        BusinessName,
        [XmlEnum("dgrFundName")]
        [Description("DGR Fund name")]
        DGRFundName,
        [XmlEnum("legalName")]
        [Description("Legal name")]
        LegalName,
        [XmlEnum("mainName")]
        [Description("Main name")]
        MainName,
        [XmlEnum("mainTradingName")]
        [Description("Trading name")]
        MainTradingName,
        [XmlEnum("otherTradingName")]
        [Description("Other Trading name")]
        OtherTradingName
    }
}

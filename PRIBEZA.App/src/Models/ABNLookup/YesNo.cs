/*
 * Y and N flags that XmlSerializer reads and writes as the letters Y and N.
 */
using System.Xml.Serialization;

namespace PRIBEZA.App.Models.ABNLookup
{
    public enum YesNo
    {
        [XmlEnum("Y")]
        Y,
        [XmlEnum("N")]
        N
    }
}

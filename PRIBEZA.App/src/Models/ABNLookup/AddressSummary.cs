using System.Xml.Serialization;

namespace PRIBEZA.App.Models.ABNLookup
{
    /// <summary>
    /// The state and postcode of a location, as listed in search results.
    /// </summary>
    [XmlType(Namespace = Payload.XmlNamespace)]
    public class AddressSummary
    {
        /// <summary>
        /// The state, e.g. NSW.
        /// </summary>
        [XmlElement("stateCode")]
        public string StateCode { get; set; }

        /// <summary>
        /// The postcode.
        /// </summary>
        [XmlElement("postcode")]
        public string Postcode { get; set; }

        /// <summary>
        /// Whether this is the current location.
        /// </summary>
        [XmlElement("isCurrentIndicator")]
        public YesNo IsCurrentIndicator { get; set; }
    }
}

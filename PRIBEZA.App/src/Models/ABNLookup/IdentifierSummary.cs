using System.Xml.Serialization;

namespace PRIBEZA.App.Models.ABNLookup
{
    /// <summary>
    /// A business number with its status, as listed in search results.
    /// </summary>
    [XmlType(Namespace = Payload.XmlNamespace)]
    public class IdentifierSummary
    {
        /// <summary>
        /// The number.
        /// </summary>
        [XmlElement("identifierValue")]
        public string IdentifierValue { get; set; }

        /// <summary>
        /// Whether the number is active, cancelled or replaced.
        /// </summary>
        [XmlElement("identifierStatus")]
        public IdentiferStatus IdentifierStatus { get; set; }
    }
}

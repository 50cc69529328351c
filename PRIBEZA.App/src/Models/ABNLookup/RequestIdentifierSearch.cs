using System.Xml.Serialization;

namespace PRIBEZA.App.Models.ABNLookup
{
    /// <summary>
    /// A search by business number (ABN) or company number (ASIC).
    /// </summary>
    [XmlType(Namespace = Payload.XmlNamespace)]
    public class RequestIdentifierSearch
    {
        /// <summary>
        /// Which kind of identifier was searched.
        /// </summary>
        [XmlElement("identifierType")]
        public IdentifierType IdentifierType { get; set; }

        /// <summary>
        /// The identifier searched for.
        /// </summary>
        [XmlElement("identifierValue")]
        public string IdentifierValue { get; set; }
    }
}

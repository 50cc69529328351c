using System.Xml.Serialization;

namespace PRIBEZA.App.Models.ABNLookup
{
    /// <summary>
    /// The request part of a search response.
    /// </summary>
    [XmlType(Namespace = Payload.XmlNamespace)]
    public class PayloadRequest
    {
        /// <summary>
        /// The identifier search that was asked for; null for a name search.
        /// </summary>
        [XmlElement("identifierSearchRequest", typeof(RequestIdentifierSearch))]
        public object Item { get; set; }
    }
}

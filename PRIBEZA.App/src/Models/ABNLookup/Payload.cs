using System.Xml.Serialization;

namespace PRIBEZA.App.Models.ABNLookup
{
    /// <summary>
    /// The business register's XML search response: the request as the register read it and its answer.
    /// </summary>
    [XmlRoot("ABRPayloadSearchResults", Namespace = XmlNamespace)]
    [XmlType(Namespace = XmlNamespace)]
    public class Payload
    {
        /// <summary>
        /// The namespace of every element in the response.
        /// </summary>
        public const string XmlNamespace = "http://abr.business.gov.au/ABRXMLSearch/";

        /// <summary>
        /// The request as the register received it.
        /// </summary>
        [XmlElement("request")]
        public PayloadRequest Request { get; set; }

        /// <summary>
        /// The answer: a business entity, a list of search results or an exception.
        /// </summary>
        [XmlElement("response")]
        public PayloadResponse Response { get; set; }
    }
}

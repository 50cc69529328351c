using System;
using System.Xml.Serialization;

namespace PRIBEZA.App.Models.ABNLookup
{
    /// <summary>
    /// The answer part of a search response.
    /// </summary>
    [XmlType(Namespace = Payload.XmlNamespace)]
    public class PayloadResponse
    {
        /// <summary>
        /// When this answer was produced.
        /// </summary>
        [XmlElement("dateTimeRetrieved")]
        public DateTime DateTimeRetrieved { get; set; }

        /// <summary>
        /// A ResponseBusinessEntity for an identifier search, a ResponseSearchResultsList for a name search, or a ResponseException.
        /// </summary>
        [XmlElement("businessEntity201205", typeof(ResponseBusinessEntity))]
        [XmlElement("searchResultsList", typeof(ResponseSearchResultsList))]
        [XmlElement("exception", typeof(ResponseException))]
        public object Item { get; set; }
    }
}

using System.Collections.Generic;
using System.Xml.Serialization;

namespace PRIBEZA.App.Models.ABNLookup
{
    /// <summary>
    /// The matches of a name search.
    /// </summary>
    [XmlType(Namespace = Payload.XmlNamespace)]
    public class ResponseSearchResultsList
    {
        /// <summary>
        /// How many matches there are.
        /// </summary>
        [XmlElement("numberOfRecords")]
        public int NumberOfRecords { get; set; }

        /// <summary>
        /// The matches, best first.
        /// </summary>
        [XmlElement("searchResultsRecord")]
        public List<SearchResultsRecord> SearchResultsRecord { get; set; } = new List<SearchResultsRecord>();
    }
}

using System.Xml.Serialization;

namespace PRIBEZA.App.Models.ABNLookup
{
    /// <summary>
    /// The register's answer when a search could not be carried out, e.g. "No records found".
    /// </summary>
    [XmlType(Namespace = Payload.XmlNamespace)]
    public class ResponseException
    {
        /// <summary>
        /// The reason, e.g. "Search text is not a valid ABN or ACN".
        /// </summary>
        [XmlElement("exceptionDescription")]
        public string ExceptionDescription { get; set; }
    }
}

using System.Xml.Serialization;

namespace PRIBEZA.App.Models.ABNLookup
{
    /// <summary>
    /// An organisation name as listed in search results.
    /// </summary>
    [XmlType(Namespace = Payload.XmlNamespace)]
    public class OrganisationSimpleName
    {
        /// <summary>
        /// The name.
        /// </summary>
        [XmlElement("organisationName")]
        public string OrganisationName { get; set; }

        /// <summary>
        /// How well the name matched the search, out of 100.
        /// </summary>
        [XmlElement("score")]
        public int Score { get; set; }

        /// <summary>
        /// Whether the name is still in use.
        /// </summary>
        [XmlElement("isCurrentIndicator")]
        public YesNo IsCurrentIndicator { get; set; }
    }
}

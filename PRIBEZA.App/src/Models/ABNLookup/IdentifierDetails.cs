using System.Xml.Serialization;

namespace PRIBEZA.App.Models.ABNLookup
{
    /// <summary>
    /// A business number in an entity's record.
    /// </summary>
    [XmlType(Namespace = Payload.XmlNamespace)]
    public class IdentifierDetails
    {
        /// <summary>
        /// The number.
        /// </summary>
        [XmlElement("identifierValue")]
        public string IdentifierValue { get; set; }

        /// <summary>
        /// Whether this is the current number.
        /// </summary>
        [XmlElement("isCurrentIndicator")]
        public YesNo IsCurrentIndicator { get; set; }
    }
}

using System.Xml.Serialization;

namespace PRIBEZA.App.Models.ABNLookup
{
    /// <summary>
    /// A person's name as listed in search results.
    /// </summary>
    [XmlType(Namespace = Payload.XmlNamespace)]
    public class IndividualSimpleName
    {
        /// <summary>
        /// The given name.
        /// </summary>
        [XmlElement("givenName")]
        public string GivenName { get; set; }

        /// <summary>
        /// Any other given names.
        /// </summary>
        [XmlElement("otherGivenName")]
        public string OtherGivenName { get; set; }

        /// <summary>
        /// The family name.
        /// </summary>
        [XmlElement("familyName")]
        public string FamilyName { get; set; }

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

using System.Xml.Serialization;

namespace PRIBEZA.App.Models.ABNLookup
{
    /// <summary>
    /// One match of a name search: the business number and the name that matched.
    /// </summary>
    [XmlType(Namespace = Payload.XmlNamespace)]
    public class SearchResultsRecord
    {
        /// <summary>
        /// The business number and its status.
        /// </summary>
        [XmlElement("ABN")]
        public IdentifierSummary ABN { get; set; }

        /// <summary>
        /// The name that matched: an IndividualSimpleName for a legal name, otherwise an OrganisationSimpleName; ItemElementName says which kind of name it is.
        /// </summary>
        [XmlElement("businessName", typeof(OrganisationSimpleName))]
        [XmlElement("legalName", typeof(IndividualSimpleName))]
        [XmlElement("mainName", typeof(OrganisationSimpleName))]
        [XmlElement("mainTradingName", typeof(OrganisationSimpleName))]
        [XmlElement("otherTradingName", typeof(OrganisationSimpleName))]
        [XmlChoiceIdentifier(nameof(ItemElementName))]
        public object Item { get; set; }

        /// <summary>
        /// The kind of name in Item.
        /// </summary>
        [XmlIgnore]
        public ItemType ItemElementName { get; set; }

        /// <summary>
        /// The state and postcode of the main business location.
        /// </summary>
        [XmlElement("mainBusinessPhysicalAddress")]
        public AddressSummary MainBusinessPhysicalAddress { get; set; }
    }
}

using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PRIBEZA.App.Models.ABNLookup
{
    /// <summary>
    /// A business entity's full record, the answer to a business or company number search. Lists the register leaves out are empty.
    /// </summary>
    [XmlType(Namespace = Payload.XmlNamespace)]
    public class ResponseBusinessEntity
    {
        /// <summary>
        /// When the record was last changed.
        /// </summary>
        [XmlElement("recordLastUpdatedDate", DataType = "date")]
        public DateTime RecordLastUpdatedDate { get; set; }

        /// <summary>
        /// The business numbers, the current one first.
        /// </summary>
        [XmlElement("ABN")]
        public List<IdentifierDetails> ABN { get; set; } = new List<IdentifierDetails>();

        /// <summary>
        /// The entity's status over time.
        /// </summary>
        [XmlElement("entityStatus")]
        public List<EntityStatus> EntityStatus { get; set; } = new List<EntityStatus>();

        /// <summary>
        /// The company number, when there is one.
        /// </summary>
        [XmlElement("ASICNumber")]
        public string ASICNumber { get; set; }

        /// <summary>
        /// The kind of entity.
        /// </summary>
        [XmlElement("entityType")]
        public EntityType EntityType { get; set; }

        /// <summary>
        /// The GST registration periods.
        /// </summary>
        [XmlElement("goodsAndServicesTax")]
        public List<GoodsAndServicesTax> GoodsAndServicesTax { get; set; } = new List<GoodsAndServicesTax>();

        /// <summary>
        /// The entity names, the current one first: an IndividualName for a person, an OrganisationName otherwise.
        /// </summary>
        [XmlElement("legalName", typeof(IndividualName))]
        [XmlElement("mainName", typeof(OrganisationName))]
        public List<object> Item { get; set; } = new List<object>();

        /// <summary>
        /// The main trading names.
        /// </summary>
        [XmlElement("mainTradingName")]
        public List<OrganisationName> MainTradingName { get; set; } = new List<OrganisationName>();

        /// <summary>
        /// The other trading names.
        /// </summary>
        [XmlElement("otherTradingName")]
        public List<OrganisationName> OtherTradingName { get; set; } = new List<OrganisationName>();

        /// <summary>
        /// The main business locations over time.
        /// </summary>
        [XmlElement("mainBusinessPhysicalAddress")]
        public List<AddressDetails> MainBusinessPhysicalAddress { get; set; } = new List<AddressDetails>();

        /// <summary>
        /// The deductible gift recipient endorsements.
        /// </summary>
        [XmlElement("dgrEndorsement")]
        public List<DGREndorsement> DGREndorsement { get; set; } = new List<DGREndorsement>();

        /// <summary>
        /// The deductible gift recipient funds.
        /// </summary>
        [XmlElement("dgrFund")]
        public List<DGRFund> DGRFund { get; set; } = new List<DGRFund>();

        /// <summary>
        /// The charity types.
        /// </summary>
        [XmlElement("charityType")]
        public List<CharityType> CharityType { get; set; } = new List<CharityType>();

        /// <summary>
        /// The charity tax concession endorsements.
        /// </summary>
        [XmlElement("taxConcessionCharityEndorsement")]
        public List<TaxConcessionCharityEndorsement> TaxConcessionCharityEndorsement { get; set; } = new List<TaxConcessionCharityEndorsement>();

        /// <summary>
        /// The registered business names.
        /// </summary>
        [XmlElement("businessName")]
        public List<OrganisationName> BusinessName { get; set; } = new List<OrganisationName>();
    }
}

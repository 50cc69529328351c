using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PRIBEZA.App.Models.ABNLookup
{
    /// <summary>
    /// A deductible gift recipient fund run by the entity.
    /// </summary>
    [XmlType(Namespace = Payload.XmlNamespace)]
    public class DGRFund
    {
        /// <summary>
        /// The fund's names.
        /// </summary>
        [XmlElement("dgrFundName")]
        public List<OrganisationName> DGRFundName { get; set; } = new List<OrganisationName>();

        /// <summary>
        /// The first day of the fund's endorsement.
        /// </summary>
        [XmlElement("endorsedFrom", DataType = "date")]
        public DateTime EndorsedFrom { get; set; }

        /// <summary>
        /// The last day of the fund's endorsement; DateTime.MinValue when it still applies.
        /// </summary>
        [XmlElement("endorsedTo", DataType = "date")]
        public DateTime EndorsedTo { get; set; }
    }
}

using System;
using System.Xml.Serialization;

namespace PRIBEZA.App.Models.ABNLookup
{
    /// <summary>
    /// A person's name over one period.
    /// </summary>
    [XmlType(Namespace = Payload.XmlNamespace)]
    public class IndividualName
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
        /// The first day it applies.
        /// </summary>
        [XmlElement("effectiveFrom", DataType = "date")]
        public DateTime EffectiveFrom { get; set; }

        /// <summary>
        /// The last day it applies; DateTime.MinValue when it still applies.
        /// </summary>
        [XmlElement("effectiveTo", DataType = "date")]
        public DateTime EffectiveTo { get; set; }
    }
}

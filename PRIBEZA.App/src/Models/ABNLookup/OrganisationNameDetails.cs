using System;
using System.Xml.Serialization;

namespace PRIBEZA.App.Models.ABNLookup
{
    /// <summary>
    /// The fields of an organisation name over one period.
    /// </summary>
    [XmlType(Namespace = Payload.XmlNamespace)]
    public class OrganisationNameDetails
    {
        /// <summary>
        /// The name.
        /// </summary>
        [XmlElement("organisationName")]
        public string OrganisationName { get; set; }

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

using System;
using System.Xml.Serialization;

namespace PRIBEZA.App.Models.ABNLookup
{
    /// <summary>
    /// The main business location over one period.
    /// </summary>
    [XmlType(Namespace = Payload.XmlNamespace)]
    public class AddressDetails
    {
        /// <summary>
        /// The state, e.g. NSW.
        /// </summary>
        [XmlElement("stateCode")]
        public string StateCode { get; set; }

        /// <summary>
        /// The postcode.
        /// </summary>
        [XmlElement("postcode")]
        public string Postcode { get; set; }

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

using System;
using System.Xml.Serialization;

namespace PRIBEZA.App.Models.ABNLookup
{
    /// <summary>
    /// One GST registration period.
    /// </summary>
    [XmlType(Namespace = Payload.XmlNamespace)]
    public class GoodsAndServicesTax
    {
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

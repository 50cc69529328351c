using System;
using System.Xml.Serialization;

namespace PRIBEZA.App.Models.ABNLookup
{
    /// <summary>
    /// A charity tax concession endorsement over one period.
    /// </summary>
    [XmlType(Namespace = Payload.XmlNamespace)]
    public class TaxConcessionCharityEndorsement
    {
        /// <summary>
        /// The concession, e.g. "GST Concession".
        /// </summary>
        [XmlElement("endorsementType")]
        public string EndorsementType { get; set; }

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

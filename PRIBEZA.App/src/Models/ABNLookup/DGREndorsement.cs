using System;
using System.Xml.Serialization;

namespace PRIBEZA.App.Models.ABNLookup
{
    /// <summary>
    /// A deductible gift recipient endorsement.
    /// </summary>
    [XmlType(Namespace = Payload.XmlNamespace)]
    public class DGREndorsement
    {
        /// <summary>
        /// The first day of the endorsement.
        /// </summary>
        [XmlElement("endorsedFrom", DataType = "date")]
        public DateTime EndorsedFrom { get; set; }

        /// <summary>
        /// The last day of the endorsement; DateTime.MinValue when it still applies.
        /// </summary>
        [XmlElement("endorsedTo", DataType = "date")]
        public DateTime EndorsedTo { get; set; }
    }
}

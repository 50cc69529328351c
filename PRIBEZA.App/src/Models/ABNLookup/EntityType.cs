using System.Xml.Serialization;

namespace PRIBEZA.App.Models.ABNLookup
{
    /// <summary>
    /// The kind of entity, e.g. IND for an individual or sole trader.
    /// </summary>
    [XmlType(Namespace = Payload.XmlNamespace)]
    public class EntityType
    {
        /// <summary>
        /// The register's code for the kind, e.g. IND.
        /// </summary>
        [XmlElement("entityTypeCode")]
        public string EntityTypeCode { get; set; }

        /// <summary>
        /// The kind in words, e.g. "Individual/Sole Trader".
        /// </summary>
        [XmlElement("entityDescription")]
        public string EntityDescription { get; set; }
    }
}

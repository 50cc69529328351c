/*
 * Entity statuses whose XmlEnum text lets XmlSerializer read "Active" or "Cancelled".
 */
using System.Xml.Serialization;

namespace PRIBEZA.App.Models.ABNLookup
{
    public enum EntityStatusCode
    { 
        [XmlEnum("Active")]
        Active,
        [XmlEnum("Cancelled")]
        Cancelled
    }
}

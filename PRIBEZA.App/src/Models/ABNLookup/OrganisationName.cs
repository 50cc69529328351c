using System.Xml.Serialization;

namespace PRIBEZA.App.Models.ABNLookup
{
    /// <summary>
    /// An organisation name over one period. Its fields, the name itself included, are declared on
    /// OrganisationNameDetails, since a class cannot hold a member named like the class.
    /// </summary>
    [XmlType(Namespace = Payload.XmlNamespace)]
    public class OrganisationName : OrganisationNameDetails
    {
    }
}

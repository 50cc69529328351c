using System.Windows.Input;
using PRIBEZA.App.Extensions;

namespace PRIBEZA.App.Models.ABNLookup
{
    /// <summary>
    /// One row of the name search results: the matched name, its kind, the business number and
    /// the location, with the command run when the row is tapped.
    /// </summary>
    public class ABNLookUpResultsModel
    {
        /// <summary>
        /// Builds the row from a search result.
        /// </summary>
        public ABNLookUpResultsModel(SearchResultsRecord searchResultsRecord)
        {
            SearchResultsRecord = searchResultsRecord;
        }

        /// <summary>
        /// The search result the row shows.
        /// </summary>
        public SearchResultsRecord SearchResultsRecord { get; }

        /// <summary>
        /// Run when the row is tapped.
        /// </summary>
        public ICommand TappedCommand { get; set; }

        /// <summary>
        /// The matched name; a person's name reads "Family, Given Other".
        /// </summary>
        public string Name
        {
            get
            {
                switch (SearchResultsRecord.Item)
                {
                    case OrganisationSimpleName organisationName:
                        return organisationName.OrganisationName;
                    case IndividualSimpleName individualName:
                        return $"{individualName.FamilyName}, {individualName.GivenName} {individualName.OtherGivenName}".Trim();
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// The kind of name matched, e.g. "Business name".
        /// </summary>
        public string NameType => SearchResultsRecord.ItemElementName.GetDescription();

        /// <summary>
        /// The business number.
        /// </summary>
        public string ABN => SearchResultsRecord.ABN?.IdentifierValue;

        /// <summary>
        /// The state and postcode, e.g. "NSW 2000".
        /// </summary>
        public string Location => $"{SearchResultsRecord.MainBusinessPhysicalAddress?.StateCode} {SearchResultsRecord.MainBusinessPhysicalAddress?.Postcode}".Trim();
    }
}

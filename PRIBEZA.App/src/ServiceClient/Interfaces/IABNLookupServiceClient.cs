using PRIBEZA.App.Services.Interfaces;
using System.Threading.Tasks;

namespace PRIBEZA.App.ServiceClient.Interfaces
{
    /// <summary>
    /// Represents a client for interacting with the Australian Business Register (ABN) Lookup Service
    /// </summary>
    public interface IABNLookupServiceClient
    {
        /// <summary>
        /// Searches for a record by field with an ABN number
        /// </summary>
        /// <param name="searchString">The ABN to search for.</param>
        /// <returns>
        /// The result of the searching recordset.
        /// </returns>
        Task<Models.ABNLookup.Payload> SearchByABN(string searchString);

        /// <summary>
        /// Searches for a record by field with a ASIC number
        /// </summary>
        /// <param name="searchString">The ASIC to search for.</param>
        /// <returns>
        /// The result of the searching recordset.
        /// </returns>
        Task<Models.ABNLookup.Payload> SearchByASIC(string searchString);

        /// <summary>
        /// Searches for a record by field.
        /// </summary>
        /// <param name="name">Search for name.</param>
        /// <param name="postCode">The post code to limit the search results to.</param>
        /// <param name="nameTypeFilter">The name type filter.</param>
        /// <param name="stateFilter">The state filter</param>
        /// <returns>
        /// The result of the searching recordset.
        /// </returns>
        Task<Models.ABNLookup.Payload> SearchByName(
            string name,
            string postCode = "",
            NameTypeFilter nameTypeFilter = NameTypeFilter.All,
            StateFilter stateFilter = StateFilter.All);
    }

    /// <summary>
    /// Name type filter.
    /// </summary>
    public enum NameTypeFilter
    {
        /// <summary>
        /// All
        /// </summary>
        [Attributes.Description("All")]
        All,

        /// <summary>
        /// Entity Name
        /// </summary>
        [Attributes.Description("Entity")]
        LegalName,

        /// <summary>
        /// Business Name
        /// </summary>
        [Attributes.Description("Business")]
        BusinessName,

        /// <summary>
        /// Trading Name
        /// </summary>
        [Attributes.Description("Trading")]
        TradingName
    }

    /// <summary>
    /// State Filter
    /// </summary>
    public enum StateFilter
    {
        /// <summary>
        /// all states
        /// </summary>
        [Attributes.Description("All")]
        All,

        /// <summary>
        /// Queensland
        /// </summary>
        [Attributes.Description("QLD")]
        QLD,

        /// <summary>
        /// South Australia
        /// </summary>
        [Attributes.Description("SA")]
        SA,

        /// <summary>
        /// NewSouthWales
        /// </summary>
        [Attributes.Description("NSW")]
        NSW,

        /// <summary>
        /// Northern Territory
        /// </summary>
        [Attributes.Description("NT")]
        NT,

        /// <summary>
        /// Western Australia
        /// </summary>
        [Attributes.Description("WA")]
        WA,

        /// <summary>
        /// Victoria
        /// </summary>
        [Attributes.Description("VIC")]
        VIC,

        /// <summary>
        /// Australian Capital Territory
        /// </summary>
        [Attributes.Description("ACT")]
        ACT,

        /// <summary>
        /// Tasmania
        /// </summary>
        [Attributes.Description("TAS")]
        TAS
    }
}

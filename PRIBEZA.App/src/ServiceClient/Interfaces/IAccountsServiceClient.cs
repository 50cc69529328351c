/*
 * Fetches account summaries and role summaries, with or without balances, as raw HTTP responses
 * that the caller must check and parse.
 */
using PRIBEZA.App.Services.Interfaces;
using System.Net.Http;
using System.Threading.Tasks;

namespace PRIBEZA.App.ServiceClient.Interfaces
{
    /// <summary>
    /// Reads Roles and Accounts data from stored datasources
    /// </summary>
    public interface IAccountsServiceClient
    {
        /// <summary>
        /// When the caller leaves out recordStartNumber, 1 is passed.
        /// </summary>
        Task<HttpResponseMessage> GetAccountSummaries(int recordStartNumber = 1);
        /// <summary>
        /// Role summaries are fetched for a single client account identifier.
        /// </summary>
        Task<HttpResponseMessage> GetRoleSummaries(string clientAccountIdentifier);

        Task<HttpResponseMessage> GetAccountListBalanceSummary(int recordStartNumber = 1);
        Task<HttpResponseMessage> GetRolesListBalanceSummary(string clientAccountIdentifier);
    }
}

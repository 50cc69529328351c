/*
 * Requests lodgment views, account balance summaries, account summaries and role summaries, each
 * as a raw HTTP response for the caller to check.
 */
using PRIBEZA.App.Services.Interfaces;
using System.Net.Http;
using System.Threading.Tasks;

namespace PRIBEZA.App.ServiceClient.Interfaces
{
    public interface IActionsServiceClient
    {
        Task<HttpResponseMessage> GetLodgmentViews();

        /// <summary>
        /// recordStartNumber is 1 when the caller leaves it out.
        /// </summary>
        Task<HttpResponseMessage> GetAccountBalanceSummaries(int recordStartNumber = 1);

        Task<HttpResponseMessage> GetAccountSummaries(int recordStartNumber = 1);

        Task<HttpResponseMessage> GetRoleSummaries(string clientAccountIdentifier);
    }
}

/*
 * Fetches account summaries, role summaries, client names, client details, addresses and the FIA
 * list, each as a raw HTTP response that the caller must check and parse.
 */
using System.Net.Http;
using System.Threading.Tasks;
using PRIBEZA.App.Services.Interfaces;

namespace PRIBEZA.App.ServiceClient.Interfaces
{
    public interface IDetailsServiceClient
    {
        /// <summary>
        /// recordStartNumber is 1 when the caller leaves it out.
        /// </summary>
        Task<HttpResponseMessage> GetAccountSummaries(int recordStartNumber = 1);

        Task<HttpResponseMessage> GetRoleSummaries(string clientAccountIdentifier);

        Task<HttpResponseMessage> GetClientNames();

        Task<HttpResponseMessage> GetClientDetails();

        Task<HttpResponseMessage> GetAddressList();

        Task<HttpResponseMessage> GetFIAList();
    }
}

using PRIBEZA.App.Services.Interfaces;
using System.Net.Http;
using System.Threading.Tasks;

namespace PRIBEZA.App.ServiceClient.Interfaces
{
    /// <summary>
    /// Service API layer for agent information
    /// </summary>
    public interface IAgentDetailsServiceClient
    {
        /// <summary>
        /// Reads a list of client link detail from a datasource
        /// </summary>
        /// <param name="clientLinkTypeCodeParam">Code type to filter transactions on</param>
        /// <returns>A list of client link details</returns>
        Task<HttpResponseMessage> GetClientLinkList(string clientLinkTypeCodeParam);

        /// <summary>
        /// Reads a list of channel notification data from a datasource
        /// </summary>
        /// <returns>List of channel notifications</returns>
        Task<HttpResponseMessage> GetChannelPreferenceList();

        /// <summary>
        /// C# takes an optional parameter's default from the declaration the call is made through.
        /// Calling via this interface uses this 1, even where the same method is also declared
        /// elsewhere.
        /// </summary>
        Task<HttpResponseMessage> GetAccountSummaries(int recordStartNumber = 1);
    }
}

using PRIBEZA.App.Services.Interfaces;
using System.Net.Http;
using System.Threading.Tasks;

namespace PRIBEZA.App.ServiceClient.Interfaces
{
    /// <summary>
    /// Service API layer for all super related information
    /// </summary>
    public interface ISuperServiceClient
    {
        /// <summary>
        /// Unlike the other summary calls, this takes neither a paging start nor a year.
        /// </summary>
        Task<HttpResponseMessage> GetSuperannuationSummaries();

        Task<HttpResponseMessage> GetTaskCodes();
    }
}

using System.Net.Http;
using System.Threading.Tasks;
using PRIBEZA.App.Services.Interfaces;

namespace PRIBEZA.App.ServiceClient.Interfaces
{
    /// <summary>
    /// Service API layer for all income and employment related information
    /// </summary>
    public interface IEmploymentServiceClient
    {
        /// <summary>
        /// Omitting financialYear passes 0, which is not a calendar year.
        /// </summary>
        Task<HttpResponseMessage> GetPayrollSummaries(int financialYear = 0);
    }
}

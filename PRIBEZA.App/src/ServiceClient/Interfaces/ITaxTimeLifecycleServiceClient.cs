using System.Net.Http;
using System.Threading.Tasks;
using PRIBEZA.App.Models.Services;
using PRIBEZA.App.Services.Interfaces;

namespace PRIBEZA.App.ServiceClient.Interfaces
{
    /// <summary>
    /// Service Client API for retrieving all the information necessary to populate tax time lifecycle milestone 
    /// components
    /// </summary>
    public interface ITaxTimeLifecycleServiceClient
    {
        Task<HttpResponseMessage> GetProgressOfReturn(int year);

        Task<HttpResponseMessage> GetNoticeOfAssessment(string documentId);

        Task<HttpResponseMessage> GetNonLodgmentAdvice(
            UpdateRnnFrnnForNlaRequestModel data);

        Task<HttpResponseMessage> GetPrefillData(int year);

        /// <summary>
        /// The parameter types match IEmploymentServiceClient.GetPayrollSummaries, so one method
        /// can serve both. Here the year must be given; it has no default.
        /// </summary>
        Task<HttpResponseMessage> GetPayrollSummaries(int year);

        /// <summary>
        /// This takes no link-type code, so it is a different signature from
        /// IAgentDetailsServiceClient.GetClientLinkList.
        /// </summary>
        Task<HttpResponseMessage> GetClientLinkList();
    }
}

using PRIBEZA.App.Models.Services;
using PRIBEZA.App.Services.Interfaces;
using System.Net.Http;
using System.Threading.Tasks;

namespace PRIBEZA.App.ServiceClient.Interfaces
{
    /// <summary>
    /// Service API for user feedback
    /// </summary>
    public interface IFeedbackServiceClient
    {
        /// <summary>
        /// Uploads and sends the feedback to the callback webservice
        /// </summary>
        /// <param name="sendUserFeedbackRequestModel">The feedback being sent</param>
        /// <returns>The ServiceResponse from the webservice indicating whether the request was successful.</returns>
        Task<HttpResponseMessage> SendUserFeedback(SendUserFeedbackRequestModel sendUserFeedbackRequestModel);
    }
}

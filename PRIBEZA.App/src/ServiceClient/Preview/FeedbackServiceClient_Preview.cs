/*
 * Returns the fixed feedback sample for any feedback model, without sending anything.
 */
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models.Services;
using PRIBEZA.App.ServiceClient.Interfaces;
using PRIBEZA.App.Utilities;
using static PRIBEZA.App.Utilities.Constants;
using System.Net.Http;
using System.Threading.Tasks;

namespace PRIBEZA.App.ServiceClient.Preview
{
    public class FeedbackServiceClient_Preview : BaseServiceClient_Preview, IFeedbackServiceClient
    {

        public async Task<HttpResponseMessage> SendUserFeedback(SendUserFeedbackRequestModel sendUserFeedbackRequestModel)
        {
            return await GetResponse("Feedback.user_feedback.json");
        }
    }
}

/*
 * Answers the deductions interface with fixed embedded samples, one for uploads and one for
 * validation.
 */
using System.Threading.Tasks;
using PRIBEZA.App.Models.Services;
using PRIBEZA.App.ServiceClient.Interfaces;
using System.Net.Http;
using PRIBEZA.App.Utilities;

namespace PRIBEZA.App.ServiceClient.Preview
{
    public class DeductionsServiceClient_Preview : BaseServiceClient_Preview, IDeductionsServiceClient
    {
        public async Task<HttpResponseMessage> PostToDeductionsUpload(AddDeductionsRequestModel uploadRequest)
        {
            // The request model is ignored, so every upload returns the same sample.
            return await GetResponse($"Deductions.upload.json");
        }

        public async Task<HttpResponseMessage> PostToValidationResults(AddDeductionsRequestModel validationRequest, bool isConfirmation)
        {
            // Neither the model nor isConfirmation changes which sample is returned.
            return await GetResponse($"Deductions.upload_validation.json");
        }
    }
}

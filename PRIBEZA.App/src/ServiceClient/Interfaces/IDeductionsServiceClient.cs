/*
 * Posts a deductions request model either for upload or for validation, and returns the raw HTTP
 * response.
 */
using PRIBEZA.App.Services.Interfaces;
using System.Net.Http;
using System.Threading.Tasks;

namespace PRIBEZA.App.ServiceClient.Interfaces
{
    public interface IDeductionsServiceClient
    {
        Task<HttpResponseMessage> PostToDeductionsUpload(Models.Services.AddDeductionsRequestModel uploadRequest);

        /// <summary>
        /// Takes the same request model type as the upload, with an added isConfirmation flag.
        /// </summary>
        Task<HttpResponseMessage> PostToValidationResults(Models.Services.AddDeductionsRequestModel validationRequest, bool isConfirmation);
    }
}

/*
 * Uploads a log container, sent with an app secret and an install ID, and returns the raw HTTP
 * response.
 */
using PRIBEZA.App.Models.Diagnostics;
using PRIBEZA.App.Services.Interfaces;
using System.Net.Http;
using System.Threading.Tasks;

namespace PRIBEZA.App.ServiceClient.Interfaces
{
    public interface IDiagnosticsServiceClient
    {
        Task<HttpResponseMessage> UploadLogs(
            string appSecret,
            string installID,
            LogContainer logs);
    }
}

/*
 * Client for the credential service: creating a credential, reading its task, fetching the
 * credential and updating a binding. Every call carries session id, request id and access token,
 * and returns the raw HttpResponseMessage, leaving status checks and body parsing to the caller.
 */
using System.Net.Http;
using System.Threading.Tasks;
using PRIBEZA.App.Auth.Models;
using System;

namespace PRIBEZA.App.Auth.ServiceClient.Interfaces
{
    #region Internal Interfaces
    internal interface ICredentialServiceClient
    {
        #region Methods
        Task<HttpResponseMessage> CreateCredential(string sessionId, string requestId, string accessToken, CreateCredentialRequest data);

        Task<HttpResponseMessage> GetTask(string sessionId, string requestId, string accessToken, long taskId);

        Task<HttpResponseMessage> GetCredential(Uri uri, string sessionId, string requestId, string accessToken);

        Task<HttpResponseMessage> UpdateBinding(string sessionId, string requestId, string accessToken, string serialNumber, UpdateBindingRequest data);
        #endregion
    }
    #endregion
}

/*
 * Client for security attribute calls: fetching a level-of-assurance ranking and setting the IP
 * level of an identity or a client. Each call takes an access token and returns the raw response
 * for the caller to check.
 */
using System.Net.Http;
using System.Threading.Tasks;
using PRIBEZA.App.Auth.Models;

namespace PRIBEZA.App.Auth.ServiceClient.Interfaces
{
    #region Internal Interfaces
    internal interface ISecurityAttributesServiceClient
    {
        #region Methods
        Task<HttpResponseMessage> GetLoaRanking(string accessToken, LoaRankingRequest data);

        Task<HttpResponseMessage> SetIdentityIpLevel(string accessToken, string identityId, SecurityAttributesRequest data);

        Task<HttpResponseMessage> SetClientIpLevel(string accessToken, string clientId, SecurityAttributesRequest data);
        #endregion
    }
    #endregion
}

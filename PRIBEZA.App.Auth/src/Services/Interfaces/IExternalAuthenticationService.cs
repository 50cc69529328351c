/*
 * Runs external identity provider sign-in for an AuthenticationType, with flags for reprompt,
 * credential refresh and settings origin, taking a TaskCompletionSource<bool> alongside the
 * Task<bool> it returns.
 */
using System.Threading.Tasks;
using PRIBEZA.App.Auth.Common;

namespace PRIBEZA.App.Auth.Services.Interfaces
{
    #region Internal Interfaces
	internal interface IExternalAuthenticationService
	{
        #region Methods
        Task<bool> Authenticate(AuthenticationType type, string source, string userIdentity, bool repromptLocalAuthentication, bool refreshCredentials, bool initiatedFromSettings, TaskCompletionSource<bool> taskCompletionSource);
        #endregion
    }
    #endregion
}

using System;
using System.Linq;
using System.Threading.Tasks;
using PRIBEZA.App.Auth.Common;
using PRIBEZA.App.Auth.Configuration;
using PRIBEZA.App.Auth.Exceptions;
using PRIBEZA.App.Auth.Extensions;
using PRIBEZA.App.Auth.Managers;
using PRIBEZA.App.Auth.Models;
using PRIBEZA.App.Auth.Services.Interfaces;
using PRIBEZA.App.Auth.Utilities;
using PRIBEZA.App.Auth.Views;

namespace PRIBEZA.App.Auth.Services.Implementations
{
    /// <summary>
    /// Browser sign-in: the platform part opens the browser and waits for the redirect, and
    /// HandleResult completes the sign-in from it.
    /// </summary>
    abstract class BaseExternalAuthenticationService : IExternalAuthenticationService
    {
        #region Methods
        public abstract Task<bool> Authenticate (AuthenticationType type, string source, string userIdentity, bool repromptLocalAuthentication, bool refreshCredentials, bool initiatedFromSettings, TaskCompletionSource<bool> taskCompletionSource);

        /// <summary>
        /// Completes the sign-in from the redirect: a null uri (browser closed) ends it with false.
        /// Otherwise the state and error are checked, the code is exchanged for tokens, the identity
        /// proofing levels are set, the credentials are created (refreshCredentials) or re-bound
        /// (quick login on), the session is created and the identity stored; then quick login is
        /// offered (from Settings, on the first login on the device, or when a re-prompt is due) or
        /// the flow ends with true.
        /// Failures throw to the caller, which shows the error screen.
        /// </summary>
        protected async Task<bool> HandleResult (Uri uri, AuthenticationContext context, AuthenticationType type, string source, string userIdentity, bool repromptLocalAuthentication, bool refreshCredentials, bool initiatedFromSettings, TaskCompletionSource<bool> taskCompletionSource)
        {
            if (uri == null)
            {
                await NavigationUtilities.PopModalAsync();
                taskCompletionSource.TrySetResult(false);
                return false;
            }

            var query = uri.Query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(x => x.Split(new[] { '=' }, 2))
                .GroupBy(x => Uri.UnescapeDataString(x[0]))
                .ToDictionary(x => x.Key, x => x.First().Length > 1 ? Uri.UnescapeDataString(x.First()[1]) : string.Empty);

            query.TryGetValue("error", out var error);
            query.TryGetValue("state", out var state);
            query.TryGetValue("code", out var code);

            if (!error.IsNullOrWhiteSpace())
            {
                throw new OpenIdException(OpenIdEndpoint.Authorize, null, error);
            }

            if (state != context.State || code.IsNullOrWhiteSpace())
            {
                throw new OpenIdException(OpenIdEndpoint.Authorize, null);
            }

            var token = await AuthenticationManager.GetToken(code, context);

            var ipLevelsSet = await AuthenticationManager.SetIpLevels(token);
            var ipStrength = JWTUtilities.ReadToken(token.IdToken).GetIdentityStrengthType();
            if (ipLevelsSet && (ipStrength == IdentityStrengthType.Standard || ipStrength == IdentityStrengthType.Strong))
            {
                var onlineAccessStrengthTaskCompletionSource = new TaskCompletionSource<bool>();
                await NavigationUtilities.PushAsync(new OnlineAccessStrengthUpdatedView(ipStrength.Value, onlineAccessStrengthTaskCompletionSource));
                if (!await onlineAccessStrengthTaskCompletionSource.Task)
                {
                    await NavigationUtilities.PopModalAsync();
                    taskCompletionSource.TrySetResult(false);
                    return false;
                }
            }

            if (refreshCredentials && Settings.LocalAuthenticationEnabled)
            {
                await CredentialManager.CreateCredentials(token);
            }
            else if (Settings.LocalAuthenticationEnabled)
            {
                await CredentialManager.UpdateBinding(token);
            }

            await ServiceUtilities.Session.Create(token.AccessToken);
            Auth.Token = token;
            Settings.UserIdentity = token.IdToken;

            AnalyticsUtilities.SendLoggedInEvent(type, source);

            var firstLogin = userIdentity.IsNullOrWhiteSpace();
            if (initiatedFromSettings || (!Settings.LocalAuthenticationEnabled && (firstLogin || repromptLocalAuthentication) && ServiceUtilities.Authentication.IsEligibleForLocalAuthentication))
            {
                var enrolmentType = initiatedFromSettings ? BiometricEnrolmentType.Settings : firstLogin ? BiometricEnrolmentType.InitialPrompt : BiometricEnrolmentType.Reprompt;
                await NavigationUtilities.PushAsync(new BiometricEnrolmentView(enrolmentType, source, taskCompletionSource));
                return true;
            }

            await NavigationUtilities.PopModalAsync();
            taskCompletionSource.TrySetResult(true);
            return true;
        }
        #endregion
    }
}

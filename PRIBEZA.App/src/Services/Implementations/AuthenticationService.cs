using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using PRIBEZA.App.Messages;
using PRIBEZA.App.Models;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Utilities;
using Xamarin.Forms;

namespace PRIBEZA.App.Services.Implementations
{
    /// <summary>
    /// Signs the user in and out through PRIBEZA.App.Auth; the signed-in user is the one of the
    /// session Auth creates.
    /// </summary>
    class AuthenticationService : IAuthenticationService
    {
        #region Fields
        private readonly ConcurrentDictionary<string, object> _sessionState = new ConcurrentDictionary<string, object>();
        #endregion

        #region Properties
        public bool IsEligibleForLocalAuthentication => Auth.Auth.IsEligibleForLocalAuthentication;

        public bool IsAuthenticated => User != null;

        public Session.Models.User User => Session.Session.User;
        #endregion

        #region Methods
        /// <summary>
        /// Runs Auth's sign-in, naming the calling screen as the place to return to, and tells
        /// listeners when the user is signed in.
        /// </summary>
        public async Task<bool> Authenticate(Func<AnalyticsContext> analyticsContext)
        {
            // Auth shows its screens inside the topmost modal page, the task load page, and ends
            // by popping it.
            await AppNavigation.PushModal(new ContentPage { Title = "Log in" }, false);
            var authenticated = await Auth.Auth.Authenticate(analyticsContext?.Invoke()?.ScreenName);

            if (authenticated)
            {
                ServiceUtilities.Messenger?.Publish(new AuthenticationChangedMessage(this));
            }

            return authenticated;
        }

        /// <summary>
        /// Drops the token, the session and the session state, and tells listeners.
        /// </summary>
        public async Task Logout()
        {
            Auth.Auth.ClearAuthentication();
            await Session.Session.SessionService.Clear();
            _sessionState.Clear();

            ServiceUtilities.Messenger?.Publish(new AuthenticationChangedMessage(this));
        }

        public T GetFromSessionState<T>(string key) where T : class
        {
            return _sessionState.TryGetValue(key, out var value) ? value as T : null;
        }

        public void SaveToSessionState<T>(string key, T value)
        {
            _sessionState[key] = value;
        }

        /// <summary>
        /// Drops the session state; the service is replaced after this.
        /// </summary>
        public void Dispose()
        {
            _sessionState.Clear();
        }
        #endregion
    }
}

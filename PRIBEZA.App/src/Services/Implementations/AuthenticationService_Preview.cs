using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using PRIBEZA.App.Messages;
using PRIBEZA.App.Models;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Utilities;

namespace PRIBEZA.App.Services.Implementations
{
    /// <summary>
    /// Signs the user in and out in preview mode, where the preview clients answer from bundled
    /// data: signing in succeeds at once, with no sign-in service and no session user.
    /// </summary>
    class AuthenticationService_Preview : IAuthenticationService
    {
        #region Fields
        private readonly ConcurrentDictionary<string, object> _sessionState = new ConcurrentDictionary<string, object>();
        #endregion

        #region Properties
        /// <summary>
        /// Quick login needs a stored sign-in, which preview mode never makes.
        /// </summary>
        public bool IsEligibleForLocalAuthentication => false;

        public bool IsAuthenticated { get; private set; }

        /// <summary>
        /// Preview mode has no session, so no user.
        /// </summary>
        public Session.Models.User User => null;
        #endregion

        #region Methods
        public Task<bool> Authenticate(Func<AnalyticsContext> analyticsContext)
        {
            IsAuthenticated = true;
            ServiceUtilities.Messenger?.Publish(new AuthenticationChangedMessage(this));

            return Task.FromResult(true);
        }

        public Task Logout()
        {
            IsAuthenticated = false;
            _sessionState.Clear();
            ServiceUtilities.Messenger?.Publish(new AuthenticationChangedMessage(this));

            return Task.CompletedTask;
        }

        public T GetFromSessionState<T>(string key) where T : class
        {
            return _sessionState.TryGetValue(key, out var value) ? value as T : null;
        }

        public void SaveToSessionState<T>(string key, T value)
        {
            _sessionState[key] = value;
        }

        public void Dispose()
        {
            _sessionState.Clear();
        }
        #endregion
    }
}

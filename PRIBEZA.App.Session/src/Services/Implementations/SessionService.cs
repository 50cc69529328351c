using System;
using System.Net;
using System.Threading.Tasks;
using PRIBEZA.App.Auth.Services.Interfaces;
using PRIBEZA.App.Session.Extensions;
using PRIBEZA.App.Session.Models;
using PRIBEZA.App.Session.Utilities;

namespace PRIBEZA.App.Session.Services.Implementations
{
    /// <summary>
    /// Auth's session service: it starts the session after sign-in and ends it.
    /// </summary>
    internal class SessionService : ISessionService
    {
        #region Methods
        /// <summary>
        /// Takes the session cookies of the environment's host from the given container.
        /// </summary>
        public Task Create(CookieContainer cookieContainer)
        {
            Session.CookieContainer.UpdateCookies(cookieContainer, Session.Environment.GetHost());
            Session.SessionStarted = DateTime.UtcNow;

            return Task.CompletedTask;
        }

        /// <summary>
        /// Creates the server session for the access token and reads the user from its claims.
        /// </summary>
        public async Task Create(string accessToken)
        {
            await ServiceUtilities.Session.Create(accessToken);

            Session.User = new User(JWTUtilities.ReadToken(accessToken));
            Session.SessionStarted = DateTime.UtcNow;
        }

        /// <summary>
        /// Ends a held session on the server, then drops it on this device. A failed server call is
        /// logged, and the session is dropped all the same.
        /// </summary>
        public async Task Clear()
        {
            try
            {
                if (Session.HasSession)
                {
                    await ServiceUtilities.Session.Clear();
                }
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
            }

            await Session.ClearSession();
        }
        #endregion
    }
}

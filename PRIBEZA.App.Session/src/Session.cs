using System;
using System.Net;
using System.Threading.Tasks;
using PRIBEZA.App.Session.Exceptions;
using PRIBEZA.App.Session.Extensions;
using PRIBEZA.App.Session.Models;
using PRIBEZA.App.Session.Services;
using PRIBEZA.App.Session.Services.Implementations;
using PRIBEZA.App.Session.Services.Interfaces;
using PRIBEZA.App.Session.ServiceClient.Implementations;
using PRIBEZA.App.Session.ServiceClient.Interfaces;

namespace PRIBEZA.App.Session
{
    /// <summary>
    /// The session the app's requests run in: its cookies, its user and the rules that end it.
    /// </summary>
    public static class Session
    {
        #region Fields
        /// <summary>
        /// How long a session may last from its creation before it is treated as timed out.
        /// </summary>
        private static readonly TimeSpan MaximumSessionTime = TimeSpan.FromMinutes(60);
        #endregion

        #region Properties
        /// <summary>
        /// Gets the service that creates and clears the session; Auth is given it at its Init.
        /// </summary>
        public static Auth.Services.Interfaces.ISessionService SessionService { get; } = new SessionService();

        /// <summary>
        /// Gets the signed-in user, read from the claims of the token the session was created with;
        /// null when there is no session.
        /// </summary>
        public static User User { get; internal set; }

        /// <summary>
        /// The environment whose host the session guards, mapped from Auth's environment.
        /// </summary>
        internal static Common.Environment Environment => Auth.Auth.Environment.Map();

        /// <summary>
        /// The cookies of every request sent through the session's message handler.
        /// </summary>
        internal static CookieContainer CookieContainer { get; } = new CookieContainer();

        /// <summary>
        /// Set once the server answers with its maintenance page; it is never reset, so every later
        /// request to the environment's host fails while the app runs.
        /// </summary>
        internal static bool SessionUnavailable { get; set; }

        /// <summary>
        /// When the current session was created; null when there is none.
        /// </summary>
        internal static DateTime? SessionStarted { get; set; }

        /// <summary>
        /// Whether the session cookie is held for the environment's host.
        /// </summary>
        internal static bool HasSession => CookieContainer.GetCookie(new Uri(Environment.GetHost()), "PribezaAuthenticationSessionId") != null;
        #endregion

        #region Methods
        /// <summary>
        /// Initializes PRIBEZA.App.Session with service providers.
        /// </summary>
        public static void Init(IAppPreferencesService appPreferencesService, ILoggingService loggingService)
        {
            ServiceContainer.RegisterSingleton(appPreferencesService);
            ServiceContainer.RegisterSingleton(loggingService);

            ServiceContainer.RegisterSingleton<ISessionServiceClient>(() => new SessionServiceClient());
        }

        /// <summary>
        /// Drops the session on this device: its cookies, its user and its start time.
        /// </summary>
        internal static Task ClearSession()
        {
            CookieContainer.RemoveCookies(Environment.GetHost());

            User = null;
            SessionStarted = null;

            return Task.CompletedTask;
        }

        /// <summary>
        /// A request to the environment's host in a session older than the maximum time clears the
        /// session and throws a timed-out SessionExpiredException.
        /// </summary>
        internal static async Task EnsureSessionHasNotExceededMaximumTime(Uri uri)
        {
            if (SessionStarted.HasValue && Environment.Matches(uri) && DateTime.UtcNow - SessionStarted.Value > MaximumSessionTime)
            {
                await ClearSession();

                throw new SessionExpiredException(SessionExpiredReason.TimedOut);
            }
        }
        #endregion
    }
}

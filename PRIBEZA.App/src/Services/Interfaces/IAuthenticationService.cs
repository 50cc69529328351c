using PRIBEZA.App.Models;
using System;
using System.Threading.Tasks;

namespace PRIBEZA.App.Services.Interfaces
{
    /// <summary>
    /// Defines a class that holds authentication state available across the application.
    /// </summary>
    public interface IAuthenticationService : IDisposable
    {
        /// <summary>
        /// Gets whether the user can be authenticated locally on the device.
        /// </summary>
        bool IsEligibleForLocalAuthentication { get; }

        /// <summary>
        /// Gets whether the user is currently authenticated.
        /// </summary>
        bool IsAuthenticated { get; }

        /// <summary>
        /// Gets the authenticated user.
        /// </summary>
        Session.Models.User User { get; }

        /// <summary>
        /// Authenticates the user.
        /// </summary>
        /// <remarks>
        /// Depending on conditions this process can either prompt the user to provide authentication
        /// credentials or use a user provided credentials stored on the device to authenticate the user.
        /// </remarks>
        /// <param name="analyticsContext">The analytics context to send in events to the analytics service.</param>
        /// <returns>Returns whether the authentication process succeeded.</returns>
        Task<bool> Authenticate(Func<AnalyticsContext> analyticsContext);

        /// <summary>
        /// Logs the user out.
        /// </summary>
        Task Logout();

        /// <summary>
        /// Gets a value stored in the session state under the given key.
        /// </summary>
        T GetFromSessionState<T>(string key) where T : class;

        /// <summary>
        /// Saves a value to the session state under the given key.
        /// </summary>
        void SaveToSessionState<T>(string key, T value);
    }
}

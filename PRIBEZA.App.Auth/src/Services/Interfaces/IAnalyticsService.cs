using System.Collections.Generic;

namespace PRIBEZA.App.Auth.Services.Interfaces
{
    #region Public Interfaces
    /// <summary>
    /// Represents a service with methods for shared analytics functionality.
    /// </summary>
    public interface IAnalyticsService
    {
        /// <summary>
        /// Sends an custom event to the analytics service.
        /// </summary>
        /// <param name="eventName">Event name.</param>
        /// <param name="parameters">Event parameters.</param>
        bool SendEvent(string eventName, IDictionary<string, object> parameters);
    }
    #endregion
}

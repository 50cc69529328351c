using System.Collections.Generic;

namespace PRIBEZA.App.Services.Interfaces
{
    /// <summary>
    /// This shares its name with the base, so inside this namespace the bare name means this
    /// interface and the base must be written fully qualified. SendEvent returns a bool.
    /// </summary>
    public interface IAnalyticsService : Auth.Services.Interfaces.IAnalyticsService
    {
        /// <summary>
        /// Sets the disabled state
        /// </summary>
        /// <param name="enabled">Whether the service should be enabled or not</param>
        void SetEnabled(bool enabled);

        /// <summary>
        /// Sends an event to the current default Analytics service
        /// </summary>
        /// <param name="name">Name of the event to be sent</param>
        /// <param name="parameters">Dictionary of parameters and values</param>
        bool SendEvent(string name, IDictionary<string, object> parameters);
    }
}

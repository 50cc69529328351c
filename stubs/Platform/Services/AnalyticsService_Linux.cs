// Stands in for PRIBEZA.App.Droid's AnalyticsService_Android: events are accepted while enabled and
// sent nowhere.
using System.Collections.Generic;
using PRIBEZA.App.Services.Interfaces;

namespace PRIBEZA.App.Linux.Services
{
    /// <summary>
    /// Usage analytics on the Linux device.
    /// </summary>
    public class AnalyticsService_Linux : IAnalyticsService
    {
        private bool _enabled;

        public void SetEnabled(bool enabled) => _enabled = enabled;

        /// <summary>
        /// Returns whether the event was accepted: only while analytics are enabled.
        /// </summary>
        public bool SendEvent(string name, IDictionary<string, object> parameters) => _enabled;
    }
}

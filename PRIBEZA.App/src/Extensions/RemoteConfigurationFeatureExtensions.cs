using PRIBEZA.App.Common;
using PRIBEZA.App.Managers;

namespace PRIBEZA.App.Extensions
{
    /// <summary>
    /// Shortcuts over the remote feature switches.
    /// </summary>
    public static class RemoteConfigurationFeatureExtensions
    {
        /// <summary>
        /// True when the feature's status is Enabled, from the configuration already held.
        /// </summary>
        public static bool IsEnabled(this RemoteConfigurationFeature feature)
        {
            return RemoteConfigurationManager.GetFeatureStatus(feature) == RemoteConfigurationFeatureStatus.Enabled;
        }
    }
}

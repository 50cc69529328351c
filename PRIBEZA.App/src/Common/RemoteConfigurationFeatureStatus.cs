/*
 * Status values for a remote feature: disabled, enabled, or update required.
 */
namespace PRIBEZA.App.Common
{
    public enum RemoteConfigurationFeatureStatus
    {
        Disabled,
        Enabled,
        UpdateRequired
    }
}

/*
 * Whether a remote configuration fetch is a default one or forced.
 */
namespace PRIBEZA.App.Common
{
    public enum RemoteConfigurationFetchType
    {
        Default,
        Forced
    }
}

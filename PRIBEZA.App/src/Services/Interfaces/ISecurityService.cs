/*
 * Installs a security provider and reports the outcome as a status.
 */
using System.Threading.Tasks;

namespace PRIBEZA.App.Services.Interfaces
{
    public interface ISecurityService
    {
        Task<SecurityProviderStatus> InstallSecurityProvider();
    }

    /// <summary>
    /// Installed is the zero value, so a status that was never assigned reads as success.
    /// </summary>
    public enum SecurityProviderStatus
    {
        Installed,
        GooglePlayServicesMissing,
        GooglePlayServicesUpdating,
        GooglePlayServicesUpdateRequired,
        GooglePlayServicesDisabled,
        GooglePlayServicesInvalid,
        Failed
    }
}

// Stands in for PRIBEZA.App.Droid's SecurityService_Android: the machine's TLS provider is always
// in place.
using System.Threading.Tasks;
using PRIBEZA.App.Services.Interfaces;

namespace PRIBEZA.App.Linux.Services
{
    /// <summary>
    /// The security provider check.
    /// </summary>
    public class SecurityService_Linux : ISecurityService
    {
        public Task<SecurityProviderStatus> InstallSecurityProvider() => Task.FromResult(SecurityProviderStatus.Installed);
    }
}

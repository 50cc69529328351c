using System.Threading.Tasks;
using PRIBEZA.App.Services;
using PRIBEZA.App.Services.Interfaces;

namespace PRIBEZA.App.Utilities
{
    /// <summary>
    /// Checks the device permissions a job needs, asking the user when one is not yet granted.
    /// </summary>
    public static class PermissionUtilities
    {
        /// <summary>
        /// True when precise location is granted, asking for it first when it is not.
        /// </summary>
        public static async Task<bool> HasLocationPermission()
        {
            var permissionService = ServiceContainer.Resolve<IPermissionService>();
            if (permissionService.HasPermission(Permission.PreciseLocation))
            {
                return true;
            }

            var result = await permissionService.RequestPermission(Permission.PreciseLocation);
            return result.TryGetValue(Permission.PreciseLocation, out var granted) && granted;
        }
    }
}

// Stands in for PRIBEZA.App.Droid's PermissionService_Android: the user has granted every
// permission.
using System.Collections.Generic;
using System.Threading.Tasks;
using PRIBEZA.App.Services.Interfaces;

namespace PRIBEZA.App.Linux.Services
{
    /// <summary>
    /// The app's permissions on the device.
    /// </summary>
    public class PermissionService_Linux : IPermissionService
    {
        public bool HasPermission(Permission permission) => true;

        public bool HasUserDeniedPermission(Permission permission) => false;

        public Task<Dictionary<Permission, bool>> RequestPermission(Permission permission) => Task.FromResult(new Dictionary<Permission, bool> { [permission] = true });
    }
}

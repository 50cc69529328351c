/*
 * Checks, denial checks and requests for the app's Permission values. A request yields a map from
 * Permission to a granted flag, not a single bool.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PRIBEZA.App.Services.Interfaces
{
    public interface IPermissionService
    {
        bool HasPermission(Permission permission);

        bool HasUserDeniedPermission(Permission permission);

        Task<Dictionary<Permission, bool>> RequestPermission(Permission permission);
    }
}

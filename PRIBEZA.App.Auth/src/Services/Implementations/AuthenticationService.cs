using PRIBEZA.App.Auth.Services.Interfaces;
using PRIBEZA.App.Auth.Utilities;

namespace PRIBEZA.App.Auth.Services.Implementations
{
    class AuthenticationService : IAuthenticationService
    {
        #region Properties
        /// <summary>
        /// A device with biometric hardware can use quick login.
        /// </summary>
        public bool IsEligibleForLocalAuthentication => ServiceUtilities.Biometric.Status != BiometricStatus.NoHardware;
        #endregion
    }
}

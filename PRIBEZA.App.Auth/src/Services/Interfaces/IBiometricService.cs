/*
 * Wraps device biometrics: Status and Description report availability, and Authenticate shows a
 * prompt with the four given texts and maps its outcome to BiometricResult.
 */
using System.Threading.Tasks;

namespace PRIBEZA.App.Auth.Services.Interfaces
{
    #region Internal Interfaces
    internal interface IBiometricService
    {
        #region Properties
        string Description { get; }
        BiometricStatus Status { get; }
        #endregion

        #region Methods
        Task<BiometricResult> Authenticate(string titleText, string subtitleText, string fallbackText, string cancelText);
        #endregion
    }
    #endregion
}

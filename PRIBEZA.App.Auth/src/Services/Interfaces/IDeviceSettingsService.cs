/*
 * Opens the device's biometric settings or this app's settings screen.
 */
namespace PRIBEZA.App.Auth.Services.Interfaces
{
    #region Internal Interfaces
    internal interface IDeviceSettingsService
    {
        #region Methods
        void ShowBiometricSettings();

        void ShowAppSettings();
        #endregion
    }
    #endregion
}

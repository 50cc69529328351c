// Stands in for PRIBEZA.App.Auth.Droid's DeviceSettingsService (Android settings screens): opening
// a settings screen is shown on the text screen.
using PRIBEZA.App.Auth.Services.Interfaces;

namespace PRIBEZA.App.Linux.Services
{
    /// <summary>
    /// Opens the device's settings.
    /// </summary>
    internal class DeviceSettingsService_Linux : IDeviceSettingsService
    {
        public void ShowBiometricSettings() => LinuxDevice.Current?.Notice("opened the biometric settings");

        public void ShowAppSettings() => LinuxDevice.Current?.Notice("opened the app settings");
    }
}

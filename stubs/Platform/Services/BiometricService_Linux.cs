// Stands in for PRIBEZA.App.Droid's BiometricService_Android: the machine names no biometric type.
using PRIBEZA.App.Services.Interfaces;

namespace PRIBEZA.App.Linux.Services
{
    /// <summary>
    /// The device's biometric type, by name.
    /// </summary>
    public partial class BiometricService_Linux : IBiometricService
    {
        public string Description => string.Empty;
    }
}

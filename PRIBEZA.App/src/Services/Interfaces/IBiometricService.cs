namespace PRIBEZA.App.Services.Interfaces
{
    /// <summary>
    /// Provides information about biometric capabilities for a given device
    /// </summary>
    public interface IBiometricService
    {
        /// <summary>
        /// Gets the biometrics description 
        /// </summary>
        string Description { get; }
    }
}

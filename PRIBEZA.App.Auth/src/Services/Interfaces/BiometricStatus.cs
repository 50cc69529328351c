using PRIBEZA.App.Auth.Attributes;

namespace PRIBEZA.App.Auth.Services.Interfaces
{
    #region Public Enums
    /// <summary>
    /// Describes the readiness of the biometric device, as opposed to BiometricResult, which is the
    /// outcome of one prompt.
    /// </summary>
    public enum BiometricStatus
    {
        /// <summary>
        /// The biometric device is enrolled.
        /// </summary>
        [Description("Enrolled")]
        Enrolled,

        /// <summary>
        /// An error occurred checking the biometric status.
        /// </summary>
        [Description("Error")]
        Error,

        /// <summary>
        /// The biometric device was temporarily unavailable.
        /// </summary>
        [Description("Hardware Unavailable")]
        HardwareUnavailable,

        /// <summary>
        /// The biometric device is locked from unsuccessful attempts.
        /// </summary>
        [Description("Locked Out")]
        LockedOut,

        /// <summary>
        /// The biometric device is not supported by the users device.
        /// </summary>
        [Description("No Hardware")]
        NoHardware,

        /// <summary>
        /// The biometric device is not configured to the users device.
        /// </summary>
        [Description("Not Enrolled")]
        NotEnrolled,

        /// <summary>
        /// The biometric device has been disabled in the users settings.
        /// </summary>
        [Description("Passcode Not Set")]
        PasscodeNotSet,

        /// <summary>
        /// The biometric device has not been configured for the current application.
        /// </summary>
        [Description("Permission Denied")]
        PermissionDenied,

        /// <summary>
        /// The biometric device has not been updated to the latest OS requirements.
        /// </summary>
        [Description("Security Update Required")]
        SecurityUpdateRequired,

        /// <summary>
        /// An unknown error occurred while checking the biometric status.
        /// </summary>
        [Description("Unknown")]
        Unknown
    }
    #endregion
}

using PRIBEZA.App.Auth.Attributes;

namespace PRIBEZA.App.Auth.Services.Interfaces
{
    /// <summary>
    /// Represents the result of a CBA
    /// </summary>
    #region Public Enums
    public enum BiometricResult
    {
        /// <summary>
        /// The biometric prompt was cancelled by the user.
        /// </summary>
        [Description("Cancelled")]
        Cancelled,

        /// <summary>
        /// The biometric prompt failed to process.
        /// </summary>
        [Description("Error")]
        Error,

        /// <summary>
        /// The biometric fallback button was selected by the user.
        /// </summary>
        [Description("Fallback Requested")]
        FallbackRequested,

        /// <summary>
        /// The biometric prompt was temporarily unavailable.
        /// </summary>
        [Description("Hardware Unavailable")]
        HardwareUnavailable,

        /// <summary>
        /// The biometric prompt is locked from unsuccessful attempts.
        /// </summary>
        [Description("Locked Out")]
        LockedOut,

        /// <summary>
        /// The biometric device is not supported by the users device.
        /// </summary>
        [Description("No Hardware")]
        NoHardware,

        /// <summary>
        /// The biometric device is currently not configured to the users device.
        /// </summary>
        [Description("Not Enrolled")]
        NotEnrolled,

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
        /// The biometric prompt was authenticated successfully.
        /// </summary>
        [Description("Successful")]
        Successful,

        /// <summary>
        /// The biometric prompt failed to authenticate the user.
        /// </summary>
        [Description("Unsuccessful")]
        Unsuccessful
    }
    #endregion
}

using PRIBEZA.App.Auth.Attributes;

namespace PRIBEZA.App.Auth.Common
{
    #region Internal Enums
    /// <summary>
    /// Represents the type of biometric enrolment initial page can present.
    /// </summary>
    internal enum BiometricEnrolmentType
    {
        /// <summary>
        /// The biometric enrolment initial prompt.
        /// </summary>
        [Description("Initial prompt")]
        InitialPrompt,

        /// <summary>
        /// The biometric enrolment re-prompt.
        /// </summary>
        [Description("Re-prompt")]
        Reprompt,

        /// <summary>
        /// The biometric enrolment change settings.
        /// </summary>
        [Description("Settings")]
        Settings,
    }
    #endregion
}

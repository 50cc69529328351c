using PRIBEZA.App.Auth.Attributes;

namespace PRIBEZA.App.Auth.Common
{
    #region Internal Enums
    /// <summary>
    /// Represents the type of authentication that can be used.
    /// </summary>
    internal enum AuthenticationType
    {
        /// <summary>
        /// The authentication is successfully complete.
        /// </summary>
        [Description("Biometric Authentication")]
        BiometricAuthentication,

        /// <summary>
        /// The authentication is still incomplete and user has been redirected to external IdP.
        /// </summary>
        [Description("External Authentication")]
        ExternalAuthentication,

        /// <summary>
        /// The authentication is fell back to external IdP because of failure.
        /// </summary>
        [Description("Fallback Authentication (External)")]
        FallbackAuthentication
    }
    #endregion
}

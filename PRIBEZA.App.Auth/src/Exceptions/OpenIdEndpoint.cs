using PRIBEZA.App.Auth.Attributes;

namespace PRIBEZA.App.Auth.Exceptions
{
    /// <summary>
    /// Represents the type of OpenID endpoint being executed.
    /// </summary>
    #region Internal Enums
    internal enum OpenIdEndpoint
    {
        /// <summary>
        /// The "Authorize" endpoint type.
        /// </summary>
        [Description("OpenID Authorize")]
        Authorize,

        /// <summary>
        /// The "JWKS" endpoint type.
        /// </summary>
        [Description("OpenID JWKS")]
        Keys,

        /// <summary>
        /// The "Token" endpoint type.
        /// </summary>
        [Description("OpenID Token")]
        Token
    }
    #endregion
}

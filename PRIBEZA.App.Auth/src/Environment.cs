using PRIBEZA.App.Auth.Attributes;

namespace PRIBEZA.App.Auth
{
    /// <summary>
    /// Represents the possible environments that can be applied to the Credential Broker mobile binding.
    /// </summary>
    #region Public Enums
    public enum Environment
    {
        /// <summary>
        /// The production environment.
        /// </summary>
        [Description("Level 5 - Production")]
        [Environment(EnvironmentType.Standard, authenticatedHost: "https://auth.pribeza.example", unauthenticatedHost: "https://www.pribeza.example")]
        Production
    }
    #endregion
}

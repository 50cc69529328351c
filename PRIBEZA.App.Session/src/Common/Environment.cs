using PRIBEZA.App.Auth.Attributes;

namespace PRIBEZA.App.Session.Common
{
    #region Internal Enums
    /// <summary>
    /// The environments whose host the session guards: the app's authenticated host.
    /// </summary>
    internal enum Environment
    {
        /// <summary>
        /// The production environment.
        /// </summary>
        [Environment(EnvironmentType.Standard, authenticatedHost: "https://secure.portal.example")]
        Production
    }
    #endregion
}

using PRIBEZA.App.Attributes;

namespace PRIBEZA.App.Extensions
{
    #region Public Classes
    /// <summary>
    /// Reads the hosts of the app's environments.
    /// </summary>
    public static class EnvironmentExtensions
    {
        /// <summary>
        /// Returns the app environment of the sign-in environment. Every one maps to Production.
        /// </summary>
        public static Common.Environment Map(this Auth.Environment value)
        {
            return Common.Environment.Production;
        }

        /// <summary>
        /// Returns the host of the signed-in services.
        /// </summary>
        public static string GetAuthenticatedHost(this Common.Environment value)
        {
            return value.GetAttributeOfType<EnvironmentAttribute>().AuthenticatedHost;
        }

        /// <summary>
        /// Returns the host of the public services.
        /// </summary>
        public static string GetUnauthenticatedHost(this Common.Environment value)
        {
            return value.GetAttributeOfType<EnvironmentAttribute>().UnauthenticatedHost;
        }

        /// <summary>
        /// Returns the base address of the codes tables.
        /// </summary>
        public static string GetCodesTableBaseUrl(this Common.Environment value)
        {
            return value.GetAttributeOfType<EnvironmentAttribute>().CodesTableBaseUrl;
        }
    }
    #endregion
}

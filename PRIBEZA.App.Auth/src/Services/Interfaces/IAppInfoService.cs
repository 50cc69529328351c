using System;

namespace PRIBEZA.App.Auth.Services.Interfaces
{
    #region Internal Interfaces
    /// <summary>
    /// Represents a service with methods for shared app information functionality.
    /// </summary>
    internal interface IAppInfoService
    {
        #region Properties
        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>The version.</value>
        Version Version { get; }

        /// <summary>
        /// Gets the version string.
        /// </summary>
        /// <value>The version string.</value>
        string VersionString { get; }

        /// <summary>
        /// Gets the build string.
        /// </summary>
        /// <value>The build string.</value>
        string BuildString { get; }
        #endregion
    }
    #endregion
}

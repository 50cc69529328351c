using System;

namespace PRIBEZA.App.Services.Interfaces
{
    /// <summary>
    /// Provides information about the currently executing application.
    /// </summary>
    public interface IAppInfoService
    {
        /// <summary>
        /// Gets the application build string.
        /// </summary>
        string BuildString { get; }

        /// <summary>
        /// Gets the application version.
        /// </summary>
        Version Version { get; }

        /// <summary>
        /// Gets the application version string.
        /// </summary>
        string VersionString { get; }
    }
}

using System;
using Xamarin.Essentials;

namespace PRIBEZA.App.Auth.Services.Interfaces
{
    #region Internal Interfaces
    /// <summary>
    /// Represents a service with methods for shared device information functionality.
    /// </summary>
    internal interface IDeviceInfoService
    {
        #region Properties
        /// <summary>
        /// Gets the model.
        /// </summary>
        /// <value>The model.</value>
        string Model { get; }

        /// <summary>
        /// Gets the manufacturer.
        /// </summary>
        /// <value>The manufacturer.</value>
        string Manufacturer { get; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        string Name { get; }

        /// <summary>
        /// Gets the version string.
        /// </summary>
        /// <value>The version string.</value>
        string VersionString { get; }

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>The version.</value>
        Version Version { get; }

        /// <summary>
        /// Gets the platform.
        /// </summary>
        /// <value>The platform.</value>
        DevicePlatform Platform { get; }

        /// <summary>
        /// Gets the idiom.
        /// </summary>
        /// <value>The idiom.</value>
        DeviceIdiom Idiom { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is a unit test.
        /// </summary>
        /// <value><c>true</c> if this instance is a unit test; otherwise, <c>false</c>.</value>
        bool IsUnitTest { get; }
        #endregion
    }
    #endregion
}

using System;
using Xamarin.Essentials;

namespace PRIBEZA.App.Services.Interfaces
{
    /// <summary>
    /// Provides information about the running devices specifications and hardware
    /// </summary>
    public interface IDeviceInfoService
    {
        /// <summary>
        /// The device model
        /// </summary>
        string Model { get; }

        /// <summary>
        /// The device manufacturer
        /// </summary>
        string Manufacturer { get; }

        /// <summary>
        /// Device Name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Device version in string form.
        /// </summary>
        string VersionString { get; }

        /// <summary>
        /// Device Version
        /// </summary>
        Version Version { get; }

        /// <summary>
        /// Device platform type
        /// </summary>
        DevicePlatform Platform { get; }

        /// <summary>
        /// Device UI idiom
        /// </summary>
        DeviceIdiom Idiom { get; }

        /// <summary>
        /// Whether or not the Device Info is simulated from within an UnitTest
        /// </summary>
        bool IsUnitTest { get; }
    }
}

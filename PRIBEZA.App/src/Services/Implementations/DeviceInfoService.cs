using System;
using PRIBEZA.App.Services.Interfaces;
using Xamarin.Essentials;

namespace PRIBEZA.App.Services.Implementations
{
    /// <summary>
    /// Passes the Xamarin.Essentials device details through an interface so they can be replaced.
    /// </summary>
    class DeviceInfoService : IDeviceInfoService
    {
        public string Model => DeviceInfo.Model;

        public string Manufacturer => DeviceInfo.Manufacturer;

        public string Name => DeviceInfo.Name;

        public string VersionString => DeviceInfo.VersionString;

        public Version Version => DeviceInfo.Version;

        public DevicePlatform Platform => DeviceInfo.Platform;

        public DeviceIdiom Idiom => DeviceInfo.Idiom;

        /// <summary>
        /// Always false on a device.
        /// </summary>
        public bool IsUnitTest => false;
    }
}

/*
 * Wraps the Xamarin.Essentials DeviceInfo values behind IDeviceInfoService, so callers depend on
 * the interface. Each property reads the platform value when it is accessed. IsUnitTest is always
 * false in this implementation.
 */
using System;
using PRIBEZA.App.Auth.Services.Interfaces;
using Xamarin.Essentials;

namespace PRIBEZA.App.Auth.Services.Implementations
{
    class DeviceInfoService : IDeviceInfoService
    {
        #region Properties
        public string Model => DeviceInfo.Model;

        public string Manufacturer => DeviceInfo.Manufacturer;

        public string Name => DeviceInfo.Name;

        public string VersionString => DeviceInfo.VersionString;

        public Version Version => DeviceInfo.Version;

        public DevicePlatform Platform => DeviceInfo.Platform;

        public DeviceIdiom Idiom => DeviceInfo.Idiom;

        public bool IsUnitTest => false;
        #endregion
    }
}

// Stand-in for Xamarin.Essentials.DeviceInfo, DevicePlatform and DeviceIdiom: this machine, taking
// the part of an Android phone.
using System;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Whether the device is real or emulated.
    /// </summary>
    public enum DeviceType
    {
        Unknown = 0,
        Physical = 1,
        Virtual = 2
    }

    /// <summary>
    /// The device the app runs on.
    /// </summary>
    public static class DeviceInfo
    {
        /// <summary>
        /// Model and Manufacturer are fixed strings here, unlike Xamarin.Essentials, which reads
        /// them from the device.
        /// </summary>
        public static string Model => "Linux";

        public static string Manufacturer => "Linux";

        public static string Name => Environment.MachineName;

        /// <summary>
        /// The Android version the machine plays.
        /// </summary>
        public static string VersionString => "14.0";

        /// <summary>
        /// Fixed at 14.0 here, not read from the running system as in Xamarin.Essentials.
        /// </summary>
        public static Version Version => new Version(14, 0);

        /// <summary>
        /// Platform, Idiom and DeviceType are fixed at Android, Phone and Virtual here, whatever
        /// the machine; Xamarin.Essentials reports the actual device.
        /// </summary>
        public static DevicePlatform Platform => DevicePlatform.Android;

        public static DeviceIdiom Idiom => DeviceIdiom.Phone;

        public static DeviceType DeviceType => DeviceType.Virtual;
    }

    /// <summary>
    /// An operating system, by name.
    /// </summary>
    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        private readonly string _devicePlatform;

        private DevicePlatform(string devicePlatform) => _devicePlatform = devicePlatform;

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public static DevicePlatform UWP { get; } = new DevicePlatform("UWP");

        public static DevicePlatform Unknown { get; } = new DevicePlatform("Unknown");

        public static DevicePlatform Create(string devicePlatform) => new DevicePlatform(devicePlatform);

        public bool Equals(DevicePlatform other) => string.Equals(_devicePlatform, other._devicePlatform, StringComparison.Ordinal);

        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);

        public override int GetHashCode() => _devicePlatform?.GetHashCode() ?? 0;

        public override string ToString() => _devicePlatform ?? string.Empty;

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    /// <summary>
    /// A kind of device, by name.
    /// </summary>
    public readonly struct DeviceIdiom : IEquatable<DeviceIdiom>
    {
        private readonly string _deviceIdiom;

        private DeviceIdiom(string deviceIdiom) => _deviceIdiom = deviceIdiom;

        public static DeviceIdiom Phone { get; } = new DeviceIdiom("Phone");

        public static DeviceIdiom Tablet { get; } = new DeviceIdiom("Tablet");

        public static DeviceIdiom Desktop { get; } = new DeviceIdiom("Desktop");

        public static DeviceIdiom Unknown { get; } = new DeviceIdiom("Unknown");

        public static DeviceIdiom Create(string deviceIdiom) => new DeviceIdiom(deviceIdiom);

        public bool Equals(DeviceIdiom other) => string.Equals(_deviceIdiom, other._deviceIdiom, StringComparison.Ordinal);

        public override bool Equals(object obj) => obj is DeviceIdiom other && Equals(other);

        public override int GetHashCode() => _deviceIdiom?.GetHashCode() ?? 0;

        public override string ToString() => _deviceIdiom ?? string.Empty;

        public static bool operator ==(DeviceIdiom left, DeviceIdiom right) => left.Equals(right);

        public static bool operator !=(DeviceIdiom left, DeviceIdiom right) => !left.Equals(right);
    }
}

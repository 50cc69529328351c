// Stand-in for Xamarin.Essentials.Connectivity: reads this machine's network interfaces. The app's
// services are reached on this machine, so a working loopback counts as access. Tests can force a
// state with Connectivity.Override.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace Xamarin.Essentials
{
    /// <summary>
    /// How far the network reaches.
    /// </summary>
    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Local = 2,
        ConstrainedInternet = 3,
        Internet = 4
    }

    /// <summary>
    /// The kind of a network connection.
    /// </summary>
    public enum ConnectionProfile
    {
        Unknown = 0,
        Bluetooth = 1,
        Cellular = 2,
        Ethernet = 3,
        WiFi = 4
    }

    /// <summary>
    /// The network state after a change.
    /// </summary>
    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access, IEnumerable<ConnectionProfile> connectionProfiles)
        {
            NetworkAccess = access;
            ConnectionProfiles = connectionProfiles;
        }

        public NetworkAccess NetworkAccess { get; }

        public IEnumerable<ConnectionProfile> ConnectionProfiles { get; }

        public override string ToString() => $"{nameof(NetworkAccess)}: {NetworkAccess}";
    }

    /// <summary>
    /// The device's network state.
    /// </summary>
    public static class Connectivity
    {
        private static NetworkAccess? _override;

        static Connectivity()
        {
            NetworkChange.NetworkAvailabilityChanged += (s, e) => OnChanged();
        }

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        /// <summary>
        /// Internet while any network interface is up, else none.
        /// </summary>
        public static NetworkAccess NetworkAccess => _override ?? (NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up || n.NetworkInterfaceType == NetworkInterfaceType.Loopback)
            ? NetworkAccess.Internet
            : NetworkAccess.None);

        public static IEnumerable<ConnectionProfile> ConnectionProfiles => NetworkAccess == NetworkAccess.None
            ? Enumerable.Empty<ConnectionProfile>()
            : new[] { ConnectionProfile.Ethernet };

        /// <summary>
        /// Forces the reported access (null reads the machine again) and raises ConnectivityChanged.
        /// </summary>
        public static NetworkAccess? Override
        {
            get => _override;
            set
            {
                _override = value;
                OnChanged();
            }
        }

        private static void OnChanged() => ConnectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs(NetworkAccess, ConnectionProfiles));
    }
}

using System;
using PRIBEZA.App.Services.Interfaces;
using Xamarin.Essentials;

namespace PRIBEZA.App.Services.Implementations
{
    /// <summary>
    /// Passes the Xamarin.Essentials network state through an interface so it can be replaced.
    /// </summary>
    class ConnectivityService : IConnectivityService
    {
        public NetworkAccess NetworkAccess => Connectivity.NetworkAccess;

        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged
        {
            add => Connectivity.ConnectivityChanged += value;
            remove => Connectivity.ConnectivityChanged -= value;
        }
    }
}

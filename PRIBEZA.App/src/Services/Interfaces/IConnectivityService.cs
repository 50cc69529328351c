using System;
using Xamarin.Essentials;

namespace PRIBEZA.App.Services.Interfaces
{
    /// <summary>
    /// Provides information about connectivity state of the device
    /// </summary>
    public interface IConnectivityService
    {
        /// <summary>
        /// State of the current network access
        /// </summary>
        NetworkAccess NetworkAccess { get; }

        /// <summary>
        /// Event handler for when connectivity changes for the current device
        /// </summary>
        event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;
    }
}

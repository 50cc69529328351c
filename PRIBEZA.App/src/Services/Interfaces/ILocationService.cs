/*
 * Defines the location contract: permission and enabled checks, a one-off fix, and a start, stop
 * and reset cycle for continuous updates. The state of that cycle is exposed through properties
 * and two change events.
 */
using System;
using System.Threading.Tasks;

using PRIBEZA.App.Models;

namespace PRIBEZA.App.Services.Interfaces
{
    public interface ILocationService
    {
        Task<bool> HasLocationPermission();

        Task<bool> IsLocationEnabled();

        Task<Location> GetLocation();

        void StartLocationUpdates(NotificationMessage notification);

        void StopLocationUpdates();

        void ResetLocationUpdates();

        bool IsReceivingLocationUpdates { get; }

        int MaximumTimeForLocationRequests { get; }

        /// <summary>
        /// This is a nullable DateTime, so callers must handle the case where no start time is
        /// held.
        /// </summary>
        DateTime? LocationUpdatesStarted { get; }

        ExtendedObservableCollection<Location> LocationUpdates { get; }

        double LocationUpdatesDistance { get; }

        Common.LocationAccuracy LocationUpdatesAccuracy { get; }

        event EventHandler LocationUpdatesChanged;

        event EventHandler LocationUpdatesAccuracyChanged;
    }
}

/*
 * Shared base for platform location services. Derived classes supply permission checks, single
 * fixes and the start and stop of continuous updates, while this class keeps the state of one
 * recording session and filters each incoming fix. ValidateAndProcessNewLocation is that filter:
 * it returns null when a fix is rejected or anything fails. Otherwise it returns a Locations
 * holding the distance gained and the points to add, which may be a route from the directions
 * service instead of the single fix. The log helpers write to one named log only while location
 * logging is enabled in settings.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using PRIBEZA.App.Common;
using PRIBEZA.App.Configuration;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Utilities;
using static PRIBEZA.App.Utilities.ServiceUtilities;

namespace PRIBEZA.App.Services.Implementations
{
    public abstract class LocationService : ILocationService
    {
        #region Constants

        private const string LOG_NAME = "Location Updates Log";

        /// <summary>
        /// FAIR equals MAXIMUM_ACCURACY_TO_RECORD, so every kept fix after the first grades Good or
        /// Fair in GetAccuracy.
        /// </summary>
        private const int MAXIMUM_ACCURACY_FOR_GOOD = 10;        // Accuracy is better than or equal to 10 metres.
        private const int MAXIMUM_ACCURACY_FOR_FAIR = 20;        // Accuracy is better than or equal to 20 metres.
        private const int MAXIMUM_ACCURACY_TO_RECORD = 20;       // Ignore updates reporting accuracy greater than this value.
        private const int MAXIMUM_ACCURACY_TO_START = 150;       // Ignore the starting location update when it reports accuracy greater than this value.
        private const int MINIMUM_DISPLACEMENT_TO_RECORD = 25;            // Ignore location updates where the distance is less than 25m.

        /// <summary>
        /// Between 25 and 50 metres a fix is kept as a straight line without asking for directions.
        /// At exactly 50 no directions are requested, because the test is strictly greater.
        /// </summary>
        private const int MINIMUM_DISPLACEMENT_TO_GET_DIRECTIONS = 50;                // Obtain directions where the displacement is more than 50m.
        private const int MINIMUM_DISPLACEMENT_TO_AUTOMATICALLY_ACCEPT_DIRECTIONS = 500;        // Accept directions where the displacement is greater than 500m.

        /// <summary>
        /// A route is taken when the straight-line distance exceeds 500 metres, whatever its
        /// length, or else when it is under 50% longer. For example, 100 m straight with a 140 m
        /// route is a 40% increase and is accepted.
        /// </summary>
        private const int MAXIMUM_PERCENTILE_VARIANCE_FOR_DIRECTION = 50;            // Ignore directions where the distance using the directions is 50% or more greater than the displacement.

        #endregion

        #region Properties

        public int MaximumTimeForLocationRequests => 30_000;

        protected IDirectionsService DirectionsService { get; set; }

        #endregion

        #region Events

        public abstract event EventHandler LocationUpdatesChanged;

        public abstract event EventHandler LocationUpdatesAccuracyChanged;

        #endregion

        #region Public Methods

        public virtual bool IsReceivingLocationUpdates { get; set; }

        public virtual double LocationUpdatesDistance { get; set; }

        public virtual DateTime? LocationUpdatesStarted { get; set; }

        public virtual LocationAccuracy LocationUpdatesAccuracy { get; set; }

        public virtual ExtendedObservableCollection<Location> LocationUpdates { get; set; } = new ExtendedObservableCollection<Location>();

        /// <summary>
        /// Returns the session to its empty state: no points, Default accuracy, zero distance and
        /// no start time. IsReceivingLocationUpdates is left as it is. Steps run in order and
        /// errors are logged, not thrown, so a failure in Clear leaves the other fields unchanged.
        /// </summary>
        public virtual void ResetLocationUpdates()
        {
            try
            {
                LocationUpdates.Clear();
                LocationUpdatesAccuracy = LocationAccuracy.Default;
                LocationUpdatesDistance = 0;
                LocationUpdatesStarted = null;
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        #endregion

        #region Abstract Methods

        public abstract Task<Location> GetLocation();

        public abstract Task<bool> HasLocationPermission();

        public abstract Task<bool> IsLocationEnabled();

        public abstract void StartLocationUpdates(NotificationMessage notification);

        public abstract void StopLocationUpdates();

        #endregion

        #region Protected Methods

        /// <summary>
        /// Grades a fix by its reported accuracy radius: null is None, up to 10 m is Good, up to 20
        /// m is Fair, and anything larger is Poor. For example, 15 m gives Fair and 20.5 m gives
        /// Poor. Any exception is logged and also yields None.
        /// </summary>
        protected LocationAccuracy GetAccuracy(Location location)
        {
            try
            {
                if (location == null)
                {
                    return LocationAccuracy.None;
                }

                if (location.Accuracy <= MAXIMUM_ACCURACY_FOR_GOOD)
                {
                    return LocationAccuracy.Good;
                }

                if (location.Accuracy <= MAXIMUM_ACCURACY_FOR_FAIR)
                {
                    return LocationAccuracy.Fair;
                }

                return LocationAccuracy.Poor;
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
                return LocationAccuracy.None;
            }
        }

        /// <summary>
        /// Decides whether a new fix extends the track, given the last kept fix, or null for the
        /// first. The first fix is kept with zero distance when its accuracy is at most 150 m.
        /// Later fixes must report at most 20 m accuracy and lie at least 25 m away. Beyond 50 m a
        /// route between the two points is requested and may replace the straight line. Returns
        /// null for every rejection and for any exception alike.
        /// </summary>
        protected async Task<Locations> ValidateAndProcessNewLocation(Location lastLocation, Location newLocation)
        {
            try
            {
                // The message is built before WriteToLog checks the setting, so a null newLocation
                // throws here and the method returns null.
                WriteToLog($"A new location update was received. The latitude is {newLocation.Latitude}, the longitude is {newLocation.Longitude} and the accuracy is {newLocation.Accuracy} metre/s.");

                double distance = 0;

                // Used only when the fix is kept as a straight line; the route branch returns its
                // own points.
                var locations = new System.Collections.Generic.List<Location> { newLocation };

                // For the starting location, ignore the update if the accuracy is more than MAXIMUM_ACCURACY_TO_START metres.
                if (lastLocation == null && newLocation.Accuracy > MAXIMUM_ACCURACY_TO_START)
                {
                    WriteToLog($"The location update was ignored. The accuracy was greater than {MAXIMUM_ACCURACY_TO_START} metres.");
                    return null;
                }

                if (lastLocation != null)
                {
                    // For subsequent locations, ignore the update if the accuracy is more than MAXIMUM_ACCURACY_TO_RECORD metres.
                    if (newLocation.Accuracy > MAXIMUM_ACCURACY_TO_RECORD)
                    {
                        WriteToLog($"The location update was ignored. The accuracy was greater than {MAXIMUM_ACCURACY_TO_RECORD} metres.");
                        return null;
                    }

                    // Calculate the distance travelled from the last location...
                    distance = CalculateDistance(lastLocation, newLocation);
                    WriteToLog($"The distance travelled from the last location was calculated as {distance} metre/s.");

                    // For subsequent locations, ignore the update if the distance travelled is less than MINIMUM_DISPLACEMENT_TO_RECORD metres.
                    if (distance < MINIMUM_DISPLACEMENT_TO_RECORD)
                    {
                        WriteToLog($"The location update was ignored. The distance travelled was less than {MINIMUM_DISPLACEMENT_TO_RECORD} metres.");
                        return null;
                    }

                    // For subsequent locations, use the Directions API if the distance travelled is more than MINIMUM_DISPLACEMENT_TO_GET_DIRECTIONS metres.
                    if (distance > MINIMUM_DISPLACEMENT_TO_GET_DIRECTIONS)
                    {
                        WriteToLog($"Directions are needed. The distance travelled was greater than {MINIMUM_DISPLACEMENT_TO_GET_DIRECTIONS} metres.");

                        // Asks for a route from the last kept fix to the new one; only its Status,
                        // Distance and Locations are read.
                        var directionsResult = await Utilities.ServiceUtilities.Directions.CalculateDirections(lastLocation.Latitude, lastLocation.Longitude, newLocation.Latitude, newLocation.Longitude);
                        if (directionsResult.Status == DirectionsStatus.OK)
                        {
                            // distance is at least 25 here, so the divisor is never zero. For
                            // example, 200 m straight with a 260 m route gives (260 - 200) / 200 *
                            // 100 = 30%.
                            var percentileIncrease = (directionsResult.Distance - distance) / distance * 100;
                            WriteToLog($"Directions were found. The distance using the directions was {directionsResult.Distance} metre/s, an increase of {percentileIncrease}%.");

                            var directionsLocationIndex = 1;
                            // Logs each route point numbered from 1; the counter is captured by
                            // the lambda and advances once per point.
                            directionsResult.Locations.ForEach(location =>
                            {
                                WriteToLog($"Directions location {directionsLocationIndex++}. The latitude is {location.Latitude} and the longitude is {location.Longitude}.");
                            });

                            // Either condition is enough. A 600 m jump takes any route, even one
                            // twice as long, while a 300 m jump with a 480 m route (60%) falls
                            // through to the straight line.
                            if (distance > MINIMUM_DISPLACEMENT_TO_AUTOMATICALLY_ACCEPT_DIRECTIONS || percentileIncrease < MAXIMUM_PERCENTILE_VARIANCE_FOR_DIRECTION)
                            {
                                WriteToLog("The directions were accepted.");
                                // Distance becomes the route length rather than the straight line,
                                // and the route's points replace the single fix.
                                return new Locations { Distance = directionsResult.Distance, Values = directionsResult.Locations.ToList() };
                            }
                            
                            WriteToLog($"The directions were ignored. The distance travelled from the last location was less than {MINIMUM_DISPLACEMENT_TO_AUTOMATICALLY_ACCEPT_DIRECTIONS} metres and the distance using the directions was an increase of more than {MAXIMUM_PERCENTILE_VARIANCE_FOR_DIRECTION}%.");
                        }
                        else if (directionsResult.Status == DirectionsStatus.NotFound)
                        {
                            WriteToLog("No directions were returned.");
                        }
                        else
                        {
                            WriteToLog("The directions request failed.");
                        }
                    }
                }

                // Reached for the first fix, for fixes 25 to 50 m away, and whenever directions
                // were not found, failed or were rejected. The result is the single new fix with
                // the straight-line distance, which is 0 for the first fix.
                WriteToLog("The location update was accepted.");
                return new Locations { Distance = distance, Values = locations };
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
                return null;
            }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Uses only latitude and longitude, so accuracy and other fields do not affect the result.
        /// </summary>
        protected double CalculateDistance(Location startLocation, Location endLocation) => LocationUtilities.CalculateDistance(startLocation.Latitude, startLocation.Longitude, endLocation.Latitude, endLocation.Longitude);

        #region Logging Methods

        /// <summary>
        /// Each log helper checks the setting on its own call, so entries stop as soon as logging
        /// is turned off, even for a log already started.
        /// </summary>
        protected void StartLog()
        {
            if (Settings.LocationUpdatesLoggingEnabled)
            {
                Logging.StartLog(LOG_NAME, FileSystem.LogPath);
            }
        }

        protected void WriteToLog(string value)
        {
            if (Settings.LocationUpdatesLoggingEnabled)
            {
                Logging.WriteToLog(LOG_NAME, value);
            }
        }

        protected void EndLog()
        {
            if (Settings.LocationUpdatesLoggingEnabled)
            {
                Logging.EndLog(LOG_NAME);
            }
        }

        #endregion

        #endregion
    }
}

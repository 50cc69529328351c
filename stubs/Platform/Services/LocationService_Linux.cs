// Stands in for PRIBEZA.App.Droid's LocationService_Android (fused location provider and the
// tracking service): the GPS replays a track file, one point a second. The file is named by the
// PRIBEZA_TRACK environment variable, or is "track.csv" in the data folder; each line is
// "latitude,longitude[,accuracy in metres]".
using System;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIBEZA.App.Models;
using PRIBEZA.App.Services.Implementations;
using PRIBEZA.App.Utilities;

namespace PRIBEZA.App.Linux.Services
{
    /// <summary>
    /// The device's position, from the track file.
    /// </summary>
    public class LocationService_Linux : LocationService
    {
        private readonly SemaphoreSlim _semaphoreSlim = new SemaphoreSlim(1, 1);
        private System.Threading.Timer _timer;
        private int _next;

        public override event EventHandler LocationUpdatesChanged;

        public override event EventHandler LocationUpdatesAccuracyChanged;

        /// <summary>
        /// The time between two replayed points.
        /// </summary>
        public static TimeSpan Interval { get; set; } = TimeSpan.FromSeconds(1);

        private static string TrackPath => Environment.GetEnvironmentVariable("PRIBEZA_TRACK") is string path && path.Length > 0
            ? path
            : Path.Combine(Xamarin.Essentials.Platform.DataDirectory, "track.csv");

        public override Task<bool> HasLocationPermission() => Task.FromResult(true);

        /// <summary>
        /// Location is on while there is a track to replay.
        /// </summary>
        public override Task<bool> IsLocationEnabled() => Task.FromResult(File.Exists(TrackPath));

        /// <summary>
        /// The track's point that is due now: the first, or the last one replayed.
        /// </summary>
        public override Task<Location> GetLocation()
        {
            var track = ReadTrack();
            return Task.FromResult(track.Length == 0 ? null : track[Math.Max(0, Math.Min(_next, track.Length) - 1)]);
        }

        public override void StartLocationUpdates(NotificationMessage notification)
        {
            if (!IsReceivingLocationUpdates)
            {
                IsReceivingLocationUpdates = true;
                StartLog();
                WriteToLog("Location updates was started.");
                _next = 0;
                _timer = new System.Threading.Timer(_ => OnTick(), null, TimeSpan.Zero, Interval);
            }
        }

        public override void StopLocationUpdates()
        {
            if (IsReceivingLocationUpdates)
            {
                _timer?.Dispose();
                WriteToLog("Location updates was stopped.");
                EndLog();
                IsReceivingLocationUpdates = false;
            }
        }

        private async void OnTick()
        {
            var track = ReadTrack();
            if (_next >= track.Length)
            {
                return;
            }
            await ProcessNewLocationUpdate(track[_next++]);
        }

        /// <summary>
        /// Records a point as the Android tracking service does: accuracy first, then the validated
        /// distance and points.
        /// </summary>
        private async Task ProcessNewLocationUpdate(Location newLocation)
        {
            await _semaphoreSlim.WaitAsync();
            try
            {
                if (IsReceivingLocationUpdates)
                {
                    var accuracy = GetAccuracy(newLocation);
                    if (LocationUpdatesAccuracy != accuracy)
                    {
                        LocationUpdatesAccuracy = accuracy;
                        LocationUpdatesAccuracyChanged?.Invoke(this, EventArgs.Empty);
                    }
                    var validatedNewLocation = await ValidateAndProcessNewLocation(LocationUpdates.LastOrDefault(), newLocation);
                    if (validatedNewLocation != null)
                    {
                        if (LocationUpdatesStarted == null)
                        {
                            LocationUpdatesStarted = DateUtilities.DateTime.Now.ToUniversalTime();
                        }
                        LocationUpdatesDistance += validatedNewLocation.Distance;
                        LocationUpdates.AddRange(validatedNewLocation.Values);
                        LocationUpdatesChanged?.Invoke(this, EventArgs.Empty);
                        WriteToLog($"The total trip distance was {LocationUpdatesDistance} metre/s.");
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
            finally
            {
                _semaphoreSlim.Release();
            }
        }

        private static Location[] ReadTrack() => File.Exists(TrackPath)
            ? File.ReadAllLines(TrackPath)
                  .Select(x => x.Split(','))
                  .Where(x => x.Length >= 2)
                  .Select(x => new Location
                  {
                      Latitude = double.Parse(x[0], CultureInfo.InvariantCulture),
                      Longitude = double.Parse(x[1], CultureInfo.InvariantCulture),
                      Accuracy = x.Length > 2 ? double.Parse(x[2], CultureInfo.InvariantCulture) : 5,
                  })
                  .ToArray()
            : new Location[0];
    }
}

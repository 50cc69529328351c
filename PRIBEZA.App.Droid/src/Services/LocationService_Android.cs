/*
 * Supplies device locations on Android in two ways: a single fix from the fused location provider,
 * and continuous trip tracking through a bound service. StartLocationUpdates binds
 * LocationUpdatesService through LocationUpdatesServiceConnection, whose connect callback links
 * the service and this class both ways and starts updates if tracking is still on. Each fix
 * travels from LocationUpdatesServiceCallback through the service's OnNewLocation into
 * OnNewLocationUpdate, which queues it on a sequential scheduler behind a one-slot semaphore so
 * fixes are validated and added to the trip one at a time in arrival order. Application state
 * messages bind the service in the foreground and unbind it in the background, and the last unbind
 * turns the service into a foreground service with a notification. GetLocation instead waits on a
 * static completion source that the first fix or a timeout completes.
 */
using PRIBEZA.App.Common;
using PRIBEZA.App.Configuration;
using PRIBEZA.App.Droid.Activities;
using PRIBEZA.App.Messages;
using PRIBEZA.App.Models;
using PRIBEZA.App.Services.Implementations;
using PRIBEZA.App.Utilities;
using Android.App;
using Android.Content;
using Android.Gms.Location;
using Android.OS;
using AndroidX.Core.App;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using TinyMessenger;
using Xamarin.Forms.Platform.Android;
using Plugin.CurrentActivity;

namespace PRIBEZA.App.Droid.Services
{
    /// <summary>
    /// Implements a platform-specific location service.
    /// </summary>
    public class LocationService_Android : LocationService
    {
        #region Properties

        /// <summary>
        /// Static and shared by every instance; completed with a fix by OnNewLocation or with null
        /// by GetLocation's timer, whichever comes first, and replaced only after its task has
        /// finished.
        /// </summary>
        private static TaskCompletionSource<Location> _locationTaskCompletionSource;

        /// <summary>
        /// Kept so StopLocationUpdates can unsubscribe; null while not tracking.
        /// </summary>
        private TinyMessageSubscriptionToken _applicationStateChangedMessageToken;

        /// <summary>
        /// Created once and reused across start and stop cycles, so binding and unbinding always
        /// use the same connection object.
        /// </summary>
        private LocationUpdatesServiceConnection _locationUpdatesServiceConnection;

        /// <summary>
        /// Recreated with the task factory on each StartLocationUpdates; fixes of one tracking
        /// session run in order on that session's scheduler.
        /// </summary>
        private SequentialTaskScheduler _sequentialTaskScheduler;

        private TaskFactory _taskFactory;

        /// <summary>
        /// One slot, so only one ProcessNewLocationUpdate body runs at a time, including across its
        /// awaits.
        /// </summary>
        private SemaphoreSlim _semaphoreSlim;

        private Context Context => CrossCurrentActivity.Current.Activity;

        /// <summary>
        /// Set by the connection when the service binds and cleared when it is lost; null before
        /// the first bind completes.
        /// </summary>
        public LocationUpdatesService LocationUpdatesService { get; set; }

        /// <summary>
        /// True after a connect, false after an unbind or a lost connection;
        /// UnbindLocationUpdatesService only unbinds while it is true.
        /// </summary>
        public bool IsLocationUpdatesServiceBound { get; set; }

        /// <summary>
        /// Held so the service can build its foreground notification when the last client unbinds.
        /// </summary>
        public NotificationMessage Notification { get; set; }

        #endregion

        #region Events

        public override event EventHandler LocationUpdatesChanged;

        public override event EventHandler LocationUpdatesAccuracyChanged;

        #endregion

        #region Methods

        /// <summary>
        /// Indicates if the location service is enabled.
        /// </summary>
        /// <returns>True if the location service is enabled, otherwise false.</returns>
        public override async Task<bool> IsLocationEnabled()
        {
            try
            {
                // Take over the native Location Settings Activity and see what the user has said.
                var tcs = new TaskCompletionSource<bool>();

                // Removes itself after the first result so the static Completed event stops
                // holding this handler.
                void callback(object sender, LocationSettingsEventArgs e)
                {
                    tcs.TrySetResult(e.Enabled);
                    LocationSettingsActivity.Completed -= callback;
                }

                LocationSettingsActivity.Completed += callback;

                using (var intent = new Intent(Context, typeof(LocationSettingsActivity)))
                {
                    Context.StartActivity(intent.AddFlags(ActivityFlags.NoAnimation));
                }

                // Waits with no timeout; if the settings activity never raises Completed, this
                // call never returns.
                var result = await tcs.Task;

                // Hack for Android, since the Location Settings page snaps back to the relevant page before it finishes showing it,
                // which means we're missing out on some of the relevant events.
                while (Context.GetType() == typeof(LocationSettingsActivity))
                {
                    // Polls every 500 ms until the current activity is no longer the settings
                    // activity, so the caller resumes only once it has closed.
                    await Task.Delay(500);
                }

                return result;
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);

                // Any failure reports location as enabled rather than disabled.
                return true;
            }
        }

        /// <summary>
        /// Gets the device location once.
        /// </summary>
        /// <returns></returns>
        public override async Task<Location> GetLocation()
        {
            try
            {
                // A new source is made only when there is none or the last one has finished; if
                // one is still pending, this call awaits the same one as the earlier caller.
                if (_locationTaskCompletionSource is null || _locationTaskCompletionSource.Task.IsFaulted || _locationTaskCompletionSource.Task.IsCanceled || _locationTaskCompletionSource.Task.IsCompleted)
                {
                    _locationTaskCompletionSource = new TaskCompletionSource<Location>();
                }

                // High accuracy at a one-second interval; updates continue until the first fix
                // completes the source and are then removed.
                var locationRequest = LocationRequest.Create().SetPriority(LocationRequest.PriorityHighAccuracy).SetInterval(1000);
                var locationServiceCallback = new LocationServiceCallback(this);
                var fusedLocationProviderClient = LocationServices.GetFusedLocationProviderClient(CrossCurrentActivity.Current.Activity);

                fusedLocationProviderClient.RequestLocationUpdates(locationRequest, locationServiceCallback, null);

                // One-shot timer; Interval is in milliseconds, and when it fires with no fix yet
                // the method returns null.
                var timer = new System.Timers.Timer
                {
                    Interval = MaximumTimeForLocationRequests,
                    AutoReset = false,
                    Enabled = true
                };

                // Static, so it captures nothing and completes whatever source the static field
                // holds when it fires.
                static void callback(object sender, ElapsedEventArgs e) => _locationTaskCompletionSource.TrySetResult(null);

                timer.Elapsed += callback;

                var location = await _locationTaskCompletionSource.Task;

                // Provider updates and the timer are torn down after the result so neither keeps
                // calling back.
                fusedLocationProviderClient.RemoveLocationUpdates(locationServiceCallback);

                timer.Enabled = false;
                timer.Elapsed -= callback;
                timer.Dispose();

                return location;
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);

                // Any exception, including from requesting updates, gives null, the same as a
                // timeout.
                return null;
            }
        }

        /// <summary>
        /// Called by LocationServiceCallback for each fix while GetLocation waits; only the first
        /// fix completes the source and later ones are ignored by TrySetResult. If GetLocation has
        /// never run, the field is null and the exception is logged.
        /// </summary>
        public void OnNewLocation(Location location)
        {
            try
            {
                _locationTaskCompletionSource.TrySetResult(location);
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Starts the location updates.
        /// </summary>
        public override void StartLocationUpdates(NotificationMessage notification)
        {
            try
            {
                // A second call while tracking does nothing, and its notification is ignored.
                if (!IsReceivingLocationUpdates)
                {
                    IsReceivingLocationUpdates = true;
                    Notification = notification;

                    StartLog();

                    WriteToLog("Location updates was started.");

                    _locationUpdatesServiceConnection ??= new LocationUpdatesServiceConnection(this);
                    // Lets the service be bound when the app comes to the foreground and unbound
                    // when it goes to the background.
                    _applicationStateChangedMessageToken = ServiceUtilities.Messenger.Subscribe<ApplicationStateChangedMessage>(HandleApplicationStateChanged);
                    // Created before binding because fixes can arrive as soon as the service
                    // starts updates.
                    _sequentialTaskScheduler = new SequentialTaskScheduler();
                    _taskFactory = new TaskFactory(_sequentialTaskScheduler);
                    _semaphoreSlim = new SemaphoreSlim(1, 1);

                    // Binding completes later in the connection callback, which starts updates
                    // there. StopLocationUpdates does not unbind, so after an earlier session the
                    // service can still be bound and updates start directly below.
                    BindLocationUpdatesService();

                    if (LocationUpdatesService != null)
                    {
                        LocationUpdatesService.StartLocationUpdates();
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Stops the location updates.
        /// </summary>
        public override void StopLocationUpdates()
        {
            try
            {
                if (IsReceivingLocationUpdates)
                {
                    // Skipped if the service has not connected yet. OnServiceConnected then
                    // sees the flag false and does not start the updates.
                    LocationUpdatesService?.StopLocationUpdates();

                    // Without unsubscribing, later foreground and background messages would keep
                    // binding and unbinding the service after tracking ends.
                    if (_applicationStateChangedMessageToken != null)
                    {
                        ServiceUtilities.Messenger.Unsubscribe<ApplicationStateChangedMessage>(_applicationStateChangedMessageToken);

                        _applicationStateChangedMessageToken = null;
                    }

                    WriteToLog("Location updates was stopped.");
                    EndLog();

                    // Cleared last; updates processed after this point see false in
                    // ProcessNewLocationUpdate and are dropped.
                    IsReceivingLocationUpdates = false;
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        public void OnNewLocationUpdate(Location newLocation)
        {
            try
            {
                // StartNew with an async lambda lets its scheduled task finish at the first await,
                // so the scheduler alone cannot stop the async parts of two fixes overlapping; the
                // semaphore in ProcessNewLocationUpdate does that.
                _taskFactory.StartNew(async () =>
                {
                    await ProcessNewLocationUpdate(newLocation);
                });
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        private async Task ProcessNewLocationUpdate(Location newLocation)
        {
            await _semaphoreSlim.WaitAsync();

            try
            {
                if (IsReceivingLocationUpdates)
                {
                    // A null location still reaches GetAccuracy, so losing availability can change
                    // accuracy without adding a point.
                    var accuracy = GetAccuracy(newLocation);

                    if (LocationUpdatesAccuracy != accuracy)
                    {
                        LocationUpdatesAccuracy = accuracy;

                        LocationUpdatesAccuracyChanged?.Invoke(this, EventArgs.Empty);
                    }

                    if (newLocation != null)
                    {
                        // Compared against the last stored point, which is null for the first fix;
                        // a null result means the fix is rejected and nothing changes.
                        var validatedNewLocation = await ValidateAndProcessNewLocation(LocationUpdates.LastOrDefault(), newLocation);

                        if (validatedNewLocation != null)
                        {
                            if (LocationUpdatesStarted == null)
                            {
                                // Set from the first accepted fix, in UTC, and left alone while it
                                // is not null.
                                LocationUpdatesStarted = DateUtilities.DateTime.Now.ToUniversalTime();
                            }

                            // Example: 120 m so far plus a validated step of 35 m gives 155 m; the
                            // accepted values are appended to the trip in order.
                            LocationUpdatesDistance += validatedNewLocation.Distance;

                            LocationUpdates.AddRange(validatedNewLocation.Values);

                            LocationUpdatesChanged?.Invoke(this, EventArgs.Empty);

                            WriteToLog($"The total trip distance was {LocationUpdatesDistance} metre/s.");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
            finally
            {
                // Released in finally so a failing update cannot block every later one.
                _semaphoreSlim.Release();
            }
        }

        private void BindLocationUpdatesService()
        {
            try
            {
                // Bound through the application context rather than an activity; AutoCreate
                // creates the service if it is not running.
                CrossCurrentActivity.Current.AppContext.BindService(new Intent(CrossCurrentActivity.Current.AppContext, typeof(LocationUpdatesService)), _locationUpdatesServiceConnection, Bind.AutoCreate);
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        private void UnbindLocationUpdatesService()
        {
            try
            {
                // Unbinding a connection that is not bound raises an error on Android, hence the
                // flag check.
                if (IsLocationUpdatesServiceBound)
                {
                    CrossCurrentActivity.Current.AppContext.UnbindService(_locationUpdatesServiceConnection);

                    IsLocationUpdatesServiceBound = false;
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Foreground binds, and the service then leaves foreground mode in OnBind or OnRebind;
        /// background unbinds, which lets OnUnbind promote the service so tracking continues.
        /// </summary>
        private void HandleApplicationStateChanged(ApplicationStateChangedMessage message)
        {
            try
            {
                if (message.State == ApplicationState.Foreground)
                {
                    BindLocationUpdatesService();
                }

                if (message.State == ApplicationState.Background)
                {
                    UnbindLocationUpdatesService();
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        #endregion
    }

    #region Classes

    /// <summary>
    /// Bridges Android's bind callbacks to LocationService_Android: on connect it hands over the
    /// service instance and links the two both ways; on a lost connection it clears them.
    /// </summary>
    public class LocationUpdatesServiceConnection : Java.Lang.Object, IServiceConnection
    {
        #region Fields

        private readonly LocationService_Android _locationService;

        #endregion

        public LocationUpdatesServiceConnection(LocationService_Android locationService)
        {
            try
            {
                _locationService = locationService;
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        public void OnServiceConnected(ComponentName name, IBinder service)
        {
            try
            {
                if (service is LocationUpdatesServiceBinder binder && _locationService != null)
                {
                    _locationService.IsLocationUpdatesServiceBound = true;
                    _locationService.LocationUpdatesService = binder.LocationUpdatesService;
                    _locationService.LocationUpdatesService.SetLocationService(_locationService);
                    // This is where updates start when StartLocationUpdates ran before the service
                    // instance was available.
                    if (_locationService.IsReceivingLocationUpdates)
                    {
                        _locationService.LocationUpdatesService.StartLocationUpdates();
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Android calls this when the bound service's process is lost, not on an ordinary unbind;
        /// after an ordinary unbind LocationUpdatesService keeps its last instance.
        /// </summary>
        public void OnServiceDisconnected(ComponentName name)
        {
            try
            {
                if (_locationService != null)
                {
                    _locationService.IsLocationUpdatesServiceBound = false;
                    _locationService.LocationUpdatesService = null;
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }
    }

    /// <summary>
    /// Runs the continuous fused-location subscription. It is started as well as bound, so it
    /// outlives the app unbinding in the background, and while tracking with no bound client it
    /// runs as a foreground service.
    /// </summary>
    [Service(Name = "au.gov.pribeza.BraraLio.LocationUpdatesService")]
    public class LocationUpdatesService : Service
    {
        #region Fields

        /// <summary>
        /// Made in the constructor and returned from every OnBind, so clients always reach this
        /// instance.
        /// </summary>
        private readonly IBinder _binder;

        private LocationService_Android _locationService;

        private FusedLocationProviderClient _fusedLocationProviderClient;

        private LocationUpdatesServiceCallback _locationUpdatesCallback;

        /// <summary>
        /// Runs on its own thread; in this class it is only used to clear pending callbacks in
        /// OnDestroy.
        /// </summary>
        private Handler _handler;

        /// <summary>
        /// True from a configuration change until the next bind, so an unbind caused by that change
        /// does not promote the service to foreground.
        /// </summary>
        private bool _changingConfiguration;

        #endregion

        public LocationUpdatesService()
        {
            try
            {
                _binder = new LocationUpdatesServiceBinder(this);
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Called to inform the implementer that the service is being created.
        /// </summary>
        public override void OnCreate()
        {
            try
            {
                // The client is created from the service itself, so no activity needs to exist
                // when it is created.
                _fusedLocationProviderClient = LocationServices.GetFusedLocationProviderClient(this);
                _locationUpdatesCallback = new LocationUpdatesServiceCallback(this);

                var handlerThread = new HandlerThread(nameof(LocationUpdatesService));

                handlerThread.Start();

                _handler = new Handler(handlerThread.Looper);
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Implements the <see cref="Service.OnStartCommand"/> method.
        /// </summary>
        /// <param name="intent"></param>
        /// <param name="flags"></param>
        /// <param name="startId"></param>
        /// <returns></returns>
        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            // Sticky: if the system kills the process, the service is recreated, with a null
            // intent.
            return StartCommandResult.Sticky;
        }

        /// <summary>
        /// Implements the <see cref="Service.OnConfigurationChanged"/> method.
        /// </summary>
        /// <param name="newConfig"></param>
        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            try
            {
                base.OnConfigurationChanged(newConfig);

                // Update the changing configuration flag if required.
                _changingConfiguration = true;
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Called the first time <see cref="OnBind"/> is called by a client when the service is bound.
        /// </summary>
        /// <param name="intent"></param>
        /// <returns></returns>
        public override IBinder OnBind(Intent intent)
        {
            try
            {
                // Called when a client comes to the foreground and binds with this service. The service should cease to be a foreground service when that happens.
                StopForeground(StopForegroundFlags.Remove);
                _changingConfiguration = false;
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }

            return _binder;
        }

        /// <summary>
        /// Implements the <see cref="Service.OnRebind"/> method.
        /// </summary>
        /// <param name="intent"></param>
        public override void OnRebind(Intent intent)
        {
            try
            {
                // Called when a client returns to the foreground and binds once again with this service. The service should cease to be a foreground service when that happens.
                StopForeground(StopForegroundFlags.Remove);
                _changingConfiguration = false;

                base.OnRebind(intent);
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Implements the <see cref="Service.OnUnbind"/> method.
        /// </summary>
        /// <param name="intent"></param>
        /// <returns></returns>
        public override bool OnUnbind(Intent intent)
        {
            try
            {
                // Called when the last client unbinds from this service. If this method is called due to a configuration change in MainActivity, we do nothing.
                // Otherwise, we make this service a foreground service.
                if (!_changingConfiguration && _locationService.IsReceivingLocationUpdates)
                {
                    var notification = _locationService.Notification;
                    // Relaunches the app's launch activity with the notification's URI as data
                    // when the notification is tapped.
                    var pendingIntent = CrossCurrentActivity.Current.AppContext.PackageManager.GetLaunchIntentForPackage(CrossCurrentActivity.Current.AppContext.PackageName);

                    pendingIntent.SetData(Android.Net.Uri.Parse(notification.Uri));

                    // The request code is the notification id; UpdateCurrent reuses an existing
                    // pending intent with that code and replaces its extras.
                    var pendingIntentWrapper = PendingIntent.GetActivity(CrossCurrentActivity.Current.AppContext, notification.Id, pendingIntent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);

                    using (var builder = new NotificationCompat.Builder(CrossCurrentActivity.Current.AppContext, notification.ChannelId))
                    {
                        builder.SetContentTitle(notification.Title);
                        builder.SetContentText(notification.Description);
                        builder.SetSmallIcon(2131231086);
                        builder.SetColor(ColorExtensions.ToAndroid(PRIBEZA.App.Configuration.Theme.NotificationIconColour));
                        builder.SetContentIntent(pendingIntentWrapper);
                        builder.SetPriority((int)NotificationPriority.Low);
                        builder.SetForegroundServiceBehavior(NotificationCompat.ForegroundServiceBehaviorImmediate);

                        var foregroundNotification = builder.Build();

                        foregroundNotification.Flags |= NotificationFlags.ForegroundService;
                        
                        // Keeps the service and its location updates running while the app is in
                        // the background.
                        StartForeground(notification.Id, foregroundNotification);
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }

            // Returning true makes Android call OnRebind instead of OnBind when a client binds
            // again, so foreground mode is dropped there too.
            return true;
        }

        /// <summary>
        /// Describes the work that is to be done before the <see cref="Service"/> is destroyed.
        /// </summary>
        public override void OnDestroy()
        {
            try
            {
                // A null token removes every pending callback and message on the handler.
                _handler.RemoveCallbacksAndMessages(null);
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Starts the <see cref="LocationUpdatesService"/>
        /// </summary>
        public void StartLocationUpdates()
        {
            try
            {
                // Starting as well as binding keeps the service alive after the last client
                // unbinds.
                StartService(new Intent(CrossCurrentActivity.Current.AppContext, typeof(LocationUpdatesService)));

                var locationRequest = LocationRequest.Create().SetInterval(1000).SetPriority(LocationRequest.PriorityHighAccuracy);

                // Looper.MyLooper() is the calling thread's looper, so fixes arrive on whichever
                // thread called this, and that thread needs a looper.
                _fusedLocationProviderClient.RequestLocationUpdates(locationRequest, _locationUpdatesCallback, Looper.MyLooper());
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Stops the <see cref="LocationUpdatesService"/>
        /// </summary>
        public void StopLocationUpdates()
        {
            try
            {
                _fusedLocationProviderClient.RemoveLocationUpdates(_locationUpdatesCallback);

                // Ends the started state; the service stays alive while clients remain bound.
                StopSelf();
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Receives fixes, or null when location becomes unavailable, and queues them on the
        /// tracking service; fails and logs if no location service has been attached yet.
        /// </summary>
        public void OnNewLocation(Location location)
        {
            try
            {
                _locationService.OnNewLocationUpdate(location);
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Called from OnServiceConnected so this service can forward fixes and read the tracking
        /// flag and notification.
        /// </summary>
        public void SetLocationService(LocationService_Android locationService)
        {
            try
            {
                _locationService = locationService;
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }
    }

    /// <summary>
    /// Returned from OnBind; gives an in-process client direct access to the service instance.
    /// </summary>
    public class LocationUpdatesServiceBinder : Binder
    {
        #region Properties

        public LocationUpdatesService LocationUpdatesService { get; private set; }

        #endregion

        public LocationUpdatesServiceBinder(LocationUpdatesService locationUpdatesService)
        {
            try
            {
                LocationUpdatesService = locationUpdatesService;
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }
    }

    /// <summary>
    /// Converts each fused-provider result for the tracking service, using only the last location
    /// of the batch.
    /// </summary>
    public class LocationUpdatesServiceCallback : LocationCallback
    {
        #region Fields

        private readonly LocationUpdatesService _locationUpdatesService;

        #endregion

        public LocationUpdatesServiceCallback(LocationUpdatesService locationUpdatesService)
        {
            try
            {
                _locationUpdatesService = locationUpdatesService;
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        public override void OnLocationResult(LocationResult locationResult)
        {
            try
            {
                base.OnLocationResult(locationResult);

                if (_locationUpdatesService != null)
                {
                    var androidLocation = locationResult.LastLocation;
                    // Only accuracy, latitude and longitude are copied; time, altitude and speed
                    // are dropped.
                    var braraLioLocation = new Location
                    {
                        Accuracy = androidLocation.Accuracy,
                        Latitude = androidLocation.Latitude,
                        Longitude = androidLocation.Longitude
                    };

                    _locationUpdatesService.OnNewLocation(braraLioLocation);
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        public override void OnLocationAvailability(LocationAvailability locationAvailability)
        {
            try
            {
                base.OnLocationAvailability(locationAvailability);

                // Loss of availability is passed on as a null location, which updates accuracy
                // without adding a trip point.
                if (_locationUpdatesService != null && !locationAvailability.IsLocationAvailable)
                {
                    _locationUpdatesService.OnNewLocation(null);
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }
    }

    /// <summary>
    /// Single-fix counterpart used by GetLocation; it reports to OnNewLocation, which completes the
    /// pending request.
    /// </summary>
    public class LocationServiceCallback : LocationCallback
    {
        #region Fields

        private readonly LocationService_Android _locationService;

        #endregion

        public LocationServiceCallback(LocationService_Android locationService)
        {
            try
            {
                _locationService = locationService;
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        public override void OnLocationResult(LocationResult locationResult)
        {
            try
            {
                base.OnLocationResult(locationResult);

                if (_locationService != null)
                {
                    var androidLocation = locationResult.LastLocation;
                    var braraLioLocation = new Location
                    {
                        Accuracy = androidLocation.Accuracy,
                        Latitude = androidLocation.Latitude,
                        Longitude = androidLocation.Longitude
                    };

                    _locationService.OnNewLocation(braraLioLocation);
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }
    }

    #endregion
}

/*
 * Drives a screen that starts, stops and cancels background location tracking for a trip, and
 * shows the running time, distance and accuracy. The Track command switches between StartTracking
 * and StopTracking based on IsTracking, while the Cancel command stops and discards updates after
 * the user confirms. Distance, accuracy and the Locations collection are read live from the shared
 * location service rather than stored here. This view model therefore only raises property-change
 * notifications, when that service fires its events or when a once-a-second tick message arrives.
 * OnAppearing and StartTracking attach the location event handlers at most once, guarded by a
 * shared flag, and OnDisappearing detaches them along with the tick subscription.
 */
using PRIBEZA.App.Common;
using PRIBEZA.App.Configuration;
using PRIBEZA.App.Controls;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views.Deductions.Trip;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TinyMessenger;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Deductions.Trip
{
    /// <summary>
    /// View model for controlling the logic for how the GPS tracking works.
    /// </summary>
    /// <seealso cref="BaseTripViewModel{GPSTrackingViewModel}" />
    public class GPSTrackingViewModel : BaseTripViewModel<GPSTrackingViewModel>
    {
        /// <summary>
        /// Token from the messenger subscription made in OnAppearing, kept so OnDisappearing can
        /// unsubscribe the same handler.
        /// </summary>
        private TinyMessageSubscriptionToken _timerTickMessageToken;
        /// <summary>
        /// Set by whichever of StartTracking or OnAppearing attaches the location handlers first,
        /// so the two never add the handlers twice. OnDisappearing clears it after detaching them.
        /// </summary>
        private bool _isLocationUpdatesSubscribed;

        #region commands

        private ICommand _trackingCommand;
        public ICommand TrackingCommand
        {
            get => this._trackingCommand;
            set
            {
                if (this._trackingCommand != value)
                {
                    this._trackingCommand = value;
                    TriggerPropertyChanged(nameof(TrackingCommand));
                }
            }
        }

        private ICommand _cancelCommand;
        public ICommand CancelCommand
        {
            get => this._cancelCommand;
            set
            {
                if (this._cancelCommand != value)
                {
                    this._cancelCommand = value;
                    TriggerPropertyChanged(nameof(CancelCommand));
                }
            }
        }

        #endregion

        #region bindable properties

        private bool _isTracking;
        /// <summary>
        /// Starts from the service state in the constructor and is raised to true by the first
        /// location update; the shown code never sets it back to false. Changing it also notifies
        /// TrackingActionText because that text is derived from it.
        /// </summary>
        public bool IsTracking
        {
            get => this._isTracking;
            set
            {
                if (this._isTracking == value)
                {
                    return;
                }

                this._isTracking = value;
                TriggerPropertyChanged(nameof(IsTracking));
                TriggerPropertyChanged(nameof(TrackingActionText));
            }
        }

        /// <summary>
        /// Button label for the Track command: Stop while tracking, Start otherwise.
        /// </summary>
        public string TrackingActionText => (this.IsTracking) ? AppText.Stop : AppText.Start;

        private bool _displayActivityIndicator;
        /// <summary>
        /// Shown while StartTracking or StopTracking is working. It is cleared by each early exit
        /// in StartTracking, by the failure check after the wait, or by the first location update.
        /// </summary>
        public bool DisplayActivityIndicator
        {
            get => this._displayActivityIndicator;
            set
            {
                if (this._displayActivityIndicator == value)
                {
                    return;
                }

                this._displayActivityIndicator = value;
                TriggerPropertyChanged(nameof(DisplayActivityIndicator));
            }
        }

        private TimeSpan _trackingTime;
        /// <summary>
        /// Recomputed each second by HandleTimerTick. Setting it also notifies
        /// AccessibilityTimeName, which embeds it.
        /// </summary>
        public TimeSpan TrackingTime
        {
            get => this._trackingTime;
            set
            {
                if (this._trackingTime == value)
                {
                    return;
                }

                this._trackingTime = value;

                TriggerPropertyChanged(nameof(TrackingTime));
                TriggerPropertyChanged(nameof(AccessibilityTimeName));
            }
        }

        /// <summary>
        /// The hh format shows only the hours component, so a span of 1 day 2 hours 3 minutes
        /// renders as 02:03:00.
        /// </summary>
        public string AccessibilityTimeName => $"{AppText.Time} {TrackingTime.ToString(@"hh\:mm\:ss")}";
        public string AccessibilityDistanceName => $"{AppText.Distance} {CalculatedDistance.FormatDistance()}";

        /// <summary>
        /// Service distance divided by 1000 and rounded to two places, e.g. 12348 gives 12.348 and
        /// then 12.35. Because it is computed on each read, the view only rereads it when a change
        /// notification is raised for it.
        /// </summary>
        public decimal CalculatedDistance => Convert.ToDecimal(Math.Round((ServiceUtilities.Location.LocationUpdatesDistance / 1000d), 2));
        public LocationAccuracy Accuracy => ServiceUtilities.Location.LocationUpdatesAccuracy;
        /// <summary>
        /// Accuracy and Locations also read straight through to the location service, so they
        /// reflect whatever that shared service currently holds.
        /// </summary>
        public ExtendedObservableCollection<Location> Locations => ServiceUtilities.Location.LocationUpdates;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="GPSTrackingViewModel"/> class.
        /// </summary>
        /// <param name="analyticsContext">The analytics context.</param>
        /// <param name="dataModel">The data model.</param>
        public GPSTrackingViewModel(Func<AnalyticsContext> analyticsContext, TripModel dataModel) : base(analyticsContext, null, dataModel)
        {
            // Each step is wrapped so a failure is logged instead of propagating out of the
            // constructor. If an early step throws, the command fields below stay unassigned.
            try
            {
                // Ensure that the trip tracking method is updated.
                dataModel.TripTrackingMethod = TripModel.TrackingMethod.GPS;

                // Stores the chosen vehicle in settings only when the trip has one; a trip without
                // a vehicle leaves the stored value unchanged.
                if (dataModel.VehicleId.HasValue)
                {
                    Configuration.Settings.GPSTrackingVehicle = dataModel.VehicleId.Value;
                }

                // Picks up tracking already running in the service, so reopening the screen during
                // a trip shows Stop instead of Start.
                this.IsTracking = ServiceUtilities.Location.IsReceivingLocationUpdates;
                // Backing fields are set directly, so no change notification is raised for them
                // during construction.
                this._trackingCommand = new Command(async () => await Track());
                this._cancelCommand = new Command(async () => await Cancel());
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex, false);
            }
        }

        /// <summary>
        /// Tracks this instance.
        /// </summary>
        /// <returns></returns>
        private async Task Track()
        {
            try
            {
                // The same command toggles: when tracking it stops, otherwise it starts.
                if (this.IsTracking)
                {
                    await StopTracking();
                }
                else
                {
                    await StartTracking();
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex, false);
            }
        }

        /// <summary>
        /// Starts the tracking.
        /// </summary>
        /// <returns></returns>
        private async Task StartTracking()
        {
            try
            {
                // Each precondition below that fails hides this indicator again and returns
                // without starting updates.
                this.DisplayActivityIndicator = true;

                // Checks run in order: network connection, location services enabled, then
                // platform permission. Only the first failing check shows its message.
                if (!HttpUtilities.IsConnected())
                {
                    await ServiceUtilities.Dialog.ShowMessageDialog(MessageExtensions.GetMessage(MessageResources.MSG0077), true);
                    this.DisplayActivityIndicator = false;
                    return;
                }                

                if(!await ServiceUtilities.Location.IsLocationEnabled())
                {
                    await ServiceUtilities.Dialog.ShowMessageDialog(MessageExtensions.GetMessage(MessageResources.MSG0080), true);
                    this.DisplayActivityIndicator = false;
                    return;
                }

                // On Android a missing permission returns silently, with no dialog from this
                // method.
                if (DeviceUtilities.IsAndroid && !await PermissionUtilities.HasLocationPermission())
                {
                    this.DisplayActivityIndicator = false;
                    return;
                }

                if (DeviceUtilities.IsIOS && !await ServiceUtilities.Location.HasLocationPermission())
                {
                    // On iOS the message chosen depends on whether the OS major version is 13 or
                    // any other version.
                    var messageResources = ServiceUtilities.DeviceInfo.Version.Major == 13 ? MessageResources.MSG0107 : MessageResources.MSG0108;
                    await ServiceUtilities.Dialog.ShowMessageDialog(MessageExtensions.GetMessage(messageResources), true);
                    this.DisplayActivityIndicator = false;
                    return;
                }

                // Handlers are attached before updates start so the first update can clear the
                // indicator and set IsTracking.
                if(!_isLocationUpdatesSubscribed)
                {
                    // Subscribe to location updates.                    
                    ServiceUtilities.Location.LocationUpdatesChanged += LocationService_LocationUpdatesChanged;
                    ServiceUtilities.Location.LocationUpdatesAccuracyChanged += LocationService_LocationUpdatesAccuracyChanged;
                    _isLocationUpdatesSubscribed = true;
                }                

                // Prompt the user about enabling location services.
                if (Configuration.Settings.IsFirstTimeUseGPSTracking.GetValueOrDefault(true))
                {
                    // The flag is cleared before the dialog is awaited, so the one-time prompt is
                    // not repeated even if the dialog throws.
                    Configuration.Settings.IsFirstTimeUseGPSTracking = false;
                    await ServiceUtilities.Dialog.ShowMessageDialog(MessageExtensions.GetMessage(MessageResources.MSG0081), true);
                }

                var message = MessageExtensions.GetMessage(MessageResources.MSG0096);
                // Notification content passed to the service for background updates. Its channel
                // id is the integer value of the GPS trip channel type, as a string.
                var notificationMessage = new NotificationMessage()
                {
                    Id = 1,
                    ChannelId = NotificationChannelType.GPSTripChannel.ToInteger().ToString(),
                    Title = message.Title,
                    Description = message.Description,
                    Uri = "atogovau://mobileApp/myDeductions/GPSTracking"
                };

                // Dispatch to the location service to start the background location updates.
                ServiceUtilities.Location.StartLocationUpdates(notificationMessage);

                // The start event is sent as soon as updates are requested, before it is known
                // whether any location arrives.
                AnalyticsUtilities.SendEvent(AnalyticsContext, EventName.GPSTrackingStart);

                // Waits the service's maximum request time, then checks whether updates are
                // flowing.
                await Task.Delay(ServiceUtilities.Location.MaximumTimeForLocationRequests);

                // If we tried to start location updates and failed then show error dialog.
                if(ServiceUtilities.Location.IsReceivingLocationUpdates && !ServiceUtilities.Location.LocationUpdates.Any())
                {
                        // Runs when the service reports it is receiving updates but none arrived
                        // during the wait: it stops and clears them, hides the indicator and shows
                        // an error. If updates did arrive, the change handler has already cleared
                        // the indicator.
                        ServiceUtilities.Location.StopLocationUpdates();
                        ServiceUtilities.Location.ResetLocationUpdates();
                        this.DisplayActivityIndicator = false;
                        await ServiceUtilities.Dialog.ShowMessageDialog(MessageExtensions.GetMessage(MessageResources.MSG0030), true);
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex, false);
            }
        }

        /// <summary>
        /// Stops the tracking.
        /// </summary>
        /// <returns></returns>
        private async Task StopTracking()
        {
            try
            {
                this.DisplayActivityIndicator = true;
                // Updates are stopped but not reset here, unlike in Cancel.
                ServiceUtilities.Location.StopLocationUpdates();

                AnalyticsUtilities.SendEvent(AnalyticsContext, EventName.GPSTrackingStop);

                // The details page receives the same trip data model this view model was built
                // with. PopPreviousPage runs only after the push completes.
                await AppNavigation.PushPage(new GPSDetailsView(this.DataModel)
                {
                    BackButton = BackButtonIcon.Close
                }, true, false, false);

                AppNavigation.PopPreviousPage();
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex, false);
            }
        }

        /// <summary>
        /// Cancels this instance.
        /// </summary>
        /// <returns></returns>
        private async Task Cancel()
        {
            try
            {
                // When not tracking there is nothing to discard, so the page is simply closed.
                if(this.IsTracking)
                {
                    // Declining the confirmation leaves tracking running and stays on the page.
                    if (!await ServiceUtilities.Dialog.ShowMessageDialog(MessageExtensions.GetMessage(MessageResources.MSG0039), true))
                    {
                        return;
                    }

                    AnalyticsUtilities.SendEvent(AnalyticsContext, EventName.GPSTrackingCancel);

                    ServiceUtilities.Location.StopLocationUpdates();
                    ServiceUtilities.Location.ResetLocationUpdates();
                }

                await AppNavigation.PopCurrentPage();
            }
            catch(Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex, false);
            }
        }

        /// <summary>
        /// Handles the LocationUpdatesChanged event of the LocationService control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void LocationService_LocationUpdatesChanged(object sender, EventArgs e)
        {
            try
            {
                // Any update means tracking is live, so the indicator is hidden and IsTracking is
                // set once. Later updates only refresh the distance.
                this.DisplayActivityIndicator = false;

                if(!this.IsTracking)
                {
                    this.IsTracking = true;
                }

                // CalculatedDistance and its accessibility text are computed properties, so the
                // view only rereads them on these notifications.
                TriggerPropertyChanged(nameof(this.CalculatedDistance));
                TriggerPropertyChanged(nameof(this.AccessibilityDistanceName));
            }
            catch(Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex, false);
            }
        }

        /// <summary>
        /// Handles the LocationUpdatesAccuracyChanged event of the LocationService control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void LocationService_LocationUpdatesAccuracyChanged(object sender, EventArgs e)
        {
            try
            {
                // Accuracy is read from the service, so this notification is what makes the view
                // refresh it.
                TriggerPropertyChanged(nameof(this.Accuracy));
            }
            catch(Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex, false);
            }
        }

        /// <summary>
        /// Handles the timer tick.
        /// </summary>
        /// <param name="message">The message.</param>
        private void HandleTimerTick(TickSecondMessage message)
        {
            try
            {
                // A null start time means no tracking session, which is shown as zero elapsed
                // time.
                var trackingStarted = ServiceUtilities.Location.LocationUpdatesStarted;

                if (trackingStarted.HasValue)
                {
                    // The current time is converted to UTC before the service's start time is
                    // subtracted. For example, a start of 10:00:00 and a current time of 10:05:30
                    // give 00:05:30.
                    var datetime = DateUtilities.DateTime.Now.ToUniversalTime();
                    TrackingTime = datetime.Subtract(trackingStarted.Value);
                }
                else
                {
                    TrackingTime = TimeSpan.Zero;
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex, false);
            }
        }

        /// <summary>
        /// Subscribes the specified subscriber to location, accuracy and timer events.
        /// </summary>
        public override void OnAppearing()
        {
            try
            {
                // Subscribes on every appearance, paired with the unsubscribe in OnDisappearing,
                // so ticks only update the time while the page is shown.
                _timerTickMessageToken = ServiceUtilities.Messenger.Subscribe<TickSecondMessage>(HandleTimerTick);
                
                // If we are not already subscribed to location updates then attach the event handlers now.
                if(!_isLocationUpdatesSubscribed)
                {
                    // Handlers are attached here when the page reappears after OnDisappearing
                    // detached them. The distance is refreshed at once because updates may have
                    // arrived while the handlers were detached.
                    ServiceUtilities.Location.LocationUpdatesChanged += LocationService_LocationUpdatesChanged;
                    ServiceUtilities.Location.LocationUpdatesAccuracyChanged += LocationService_LocationUpdatesAccuracyChanged;   
                    _isLocationUpdatesSubscribed = true;

                    // Refresh values now.
                    TriggerPropertyChanged(nameof(this.CalculatedDistance));
                    TriggerPropertyChanged(nameof(this.AccessibilityDistanceName));
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex, false);
            }
        }

        /// <summary>
        /// Unsubscribes the subscriber from location, accuracy and timer events.
        /// </summary>
        public void OnDisappearing()
        {
            try
            {
                // Uses the same condition as the failure check in StartTracking: a service that
                // reports receiving but holds no locations is stopped and reset on leaving. A
                // session that has data keeps running.
                if (ServiceUtilities.Location.IsReceivingLocationUpdates && !ServiceUtilities.Location.LocationUpdates.Any()) 
                {
                    ServiceUtilities.Location.StopLocationUpdates();
                    ServiceUtilities.Location.ResetLocationUpdates();
                }
                
                // The token is null when OnAppearing never ran or its subscribe call threw.
                if (_timerTickMessageToken != null)
                {
                    ServiceUtilities.Messenger.Unsubscribe<TickSecondMessage>(_timerTickMessageToken);
                }

                // Detaching and clearing the flag lets the next OnAppearing or StartTracking
                // attach the handlers again exactly once.
                ServiceUtilities.Location.LocationUpdatesChanged -= LocationService_LocationUpdatesChanged;
                ServiceUtilities.Location.LocationUpdatesAccuracyChanged -= LocationService_LocationUpdatesAccuracyChanged;   
                _isLocationUpdatesSubscribed = false;
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex, false);
            }
        }
    }
}

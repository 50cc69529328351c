/*
 * Lets the user pick the start or end address of a point-to-point trip, from typed-address
 * predictions or from the device's current location. Each change to SearchedAddress signals a
 * shared reset event and starts a pool-thread wait of 800 ms. Only a wait that no newer keystroke
 * interrupts marshals Search onto the main thread. Search queries the maps API and ignores
 * responses no newer than the last one applied, then replaces Addresses or sets an error message.
 * Choosing a prediction, or a reverse-geocoded current location, hands it to the caller's callback
 * and pops the page.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Utilities;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Deductions.Trip
{
    public class PointToPointLocationSearchViewModel : BaseViewModel<PointToPointLocationSearchViewModel>
    {
        #region Fields

        /// <summary>
        /// Shared by every pending wait: Set from a new keystroke wakes any wait in progress so
        /// that wait reports it was interrupted.
        /// </summary>
        private readonly System.Threading.ManualResetEvent _delayResetEvent;
        private readonly Func<bool> _delayFunc;
        /// <summary>
        /// Quiet period in milliseconds that typing must pause before a search is sent.
        /// </summary>
        private const int KEYBOARD_DELAY = 800;
        private Utilities.Timer _timer;
        /// <summary>
        /// RequestedAt of the newest prediction response applied so far, null until the first one.
        /// Used to discard responses that arrive out of order.
        /// </summary>
        private DateTime? _lastProcessedPredictionRequestTime;
        private ObservableCollection<AddressPrediction> _addresses;
        private string _errorMessageSearchedAddress;
        /// <summary>
        /// Starts as empty so the constructor's assignment of the prefilled text counts as a
        /// change.
        /// </summary>
        private string _searchedAddress = string.Empty;

        #endregion Fields

        #region Destructors

        /// <summary>
        /// Detaches TimerElapsed from the timer's Elapsed event when the instance is finalized.
        /// </summary>
        ~PointToPointLocationSearchViewModel()
        {
            _timer.Elapsed -= TimerElapsed;
        }

        #endregion Destructors

        #region Constructors

        /// <summary>
        /// callBackAction receives the chosen prediction, and selectedAddressText prefills the
        /// search box. Any exception during setup is logged and not rethrown.
        /// </summary>
        public PointToPointLocationSearchViewModel(Func<AnalyticsContext> analyticsContext
                , SelectedLocationType selectedLocation
                , string selectedAddressText
                , Action<AddressPrediction> callBackAction) : base(analyticsContext)
        {
            try
            {
                SelectedLocation = selectedLocation;
                Addresses = new ObservableCollection<AddressPrediction>();
                // The callback runs before the page is popped, and a null callback only skips the
                // hand-off.
                SelectAddressCommand = new Command<AddressPrediction>(async (AddressPrediction selectedAddress) =>
                {
                    callBackAction?.Invoke(selectedAddress);
                    await AppNavigation.PopCurrentPage();
                });
                UseCurrentLocationCommand = new Command(async () => await UseCurrentLocation());

                _delayResetEvent = new System.Threading.ManualResetEvent(false);
                // WaitOne returns false on timeout, so this is true only when 800 ms pass without
                // Set. With keystrokes at 0 and 300 ms, the first wait is woken at 300 and returns
                // false, and the second times out at 1100 ms.
                _delayFunc = () => !_delayResetEvent.WaitOne(KEYBOARD_DELAY);
                // Interval of 700 ms, and its handler reruns Search on the current text.
                _timer = new Utilities.Timer(700);
                _timer.Elapsed += TimerElapsed;

                // Assigned through the setter so that non-empty prefilled text starts a search.
                SearchedAddress = selectedAddressText;
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        #endregion Constructors

        #region Enums

        public enum SelectedLocationType
        {
            Start = 0,
            End = 1
        }

        #endregion Enums

        #region Properties

        public ObservableCollection<AddressPrediction> Addresses { get => _addresses; set { SetProperty(nameof(Addresses), ref _addresses, value); } }

        /// <summary>
        /// Rebuilt on every read, and its label text follows SelectedLocation.
        /// </summary>
        public FormattedString SelectedLocationFormattedString => new FormattedString
        {
            Spans =
                    {
                        new Span {
                                    Text= SelectedLocation == SelectedLocationType.Start ? "Start location" : "End location",
                                    TextColor= Color.FromHex("002341"),
                                    FontSize= ResourceUtilities.GetResourceValue<double>("Small"),
                                    FontAttributes = FontAttributes.Bold
                                }
                    }
        };

        /// <summary>
        /// Raises no change notification itself, and acts only when the value differs. An empty
        /// string skips the search, so clearing the box keeps the previous Addresses. Null does
        /// reach the search, where IsNullOrEmpty makes it return true without a request.
        /// </summary>
        public string SearchedAddress
        {
            get => _searchedAddress;
            set
            {
                if (_searchedAddress != value)
                {
                    _searchedAddress = value;
                    if (_searchedAddress != string.Empty)
                    {
                        HandlePredictionAddressSearch(_searchedAddress);
                    }
                }
            }
        }

        public string ErrorMessageSearchedAddress { get => _errorMessageSearchedAddress; set { SetProperty(nameof(ErrorMessageSearchedAddress), ref _errorMessageSearchedAddress, value); } }

        public ICommand SelectAddressCommand { get; set; }

        public ICommand UseCurrentLocationCommand { get; set; }

        public SelectedLocationType SelectedLocation { get; set; }

        #endregion Properties

        #region Methods

        private void HandlePredictionAddressSearch(string value)
        {
            _delayResetEvent.Set();
            Task.Delay(20);
            _delayResetEvent.Reset();
            // Runs the 800 ms wait on a pool thread. A search starts only if no newer
            // keystroke called Set during that time.
            Task.Run(() =>
            {
                // Blocks this pool thread for up to 800 ms, which keeps the UI thread free while
                // the user types.
                bool resetWasNotCalled = _delayFunc();
                // Set before the check, so an interrupted wait also marks the view busy. The
                // Search of the last keystroke clears it in its finally block.
                IsBusy = true;
                if (resetWasNotCalled)
                {
                    // Search changes bound properties, so it runs on the main thread, and its task
                    // is not awaited.
                    ServiceUtilities.MainThread.BeginInvokeOnMainThread(() => Search(value));
                }
            });
        }

        /// <summary>
        /// Returns true for empty or short input, a stale response or success. Returns false when
        /// offline, on NotFound, on any other status or on an exception. The TaskCompletionSource
        /// only wraps these results.
        /// </summary>
        public async Task<bool> Search(string input)
        {
            var tcs = new TaskCompletionSource<bool>();
            try
            {
                if (HttpUtilities.IsConnected() == false)
                {
                    ErrorMessageSearchedAddress = AppText.VAL0052;
                    tcs.SetResult(false);
                    IsBusy = false;
                    return await tcs.Task;
                }

                if (!string.IsNullOrEmpty(input))
                {
                    // Inputs of 1 to 3 characters clear the list and the error without calling the
                    // API. For example, "Mai" clears the list and "Main" queries.
                    if (input.Length <= 3)
                    {
                        ErrorMessageSearchedAddress = string.Empty;
                        Addresses = new ObservableCollection<AddressPrediction>();
                        return true;
                    }

                    AddressPredictionsResult predictionResult = await ServiceUtilities.GoogleMapsApi.GetAddressPredictions(input);

                    // Discards a response that is not newer than the last one applied. If the
                    // reply for "Main St" arrives after the reply for "Main Street", it is
                    // dropped.
                    if(_lastProcessedPredictionRequestTime != null && _lastProcessedPredictionRequestTime >= predictionResult.RequestedAt)
                    {
                        return true;
                    }

                    _lastProcessedPredictionRequestTime = predictionResult.RequestedAt;

                    if (predictionResult.Status == AddressPredictionsStatus.OK)
                    {
                        ErrorMessageSearchedAddress = string.Empty;
                        var addresses = new ObservableCollection<AddressPrediction>(predictionResult.Predictions);
                        // Empties the old collection before swapping in the new one, so views
                        // still bound to the old instance show nothing stale.
                        Addresses.Clear();
                        Addresses = addresses;
                    }
                    else if (predictionResult.Status == AddressPredictionsStatus.NotFound)
                    {
                        // NotFound keeps the current suggestions and shows the message only when
                        // there are none.
                        if (!Addresses.Any())
                            ErrorMessageSearchedAddress = AppText.VAL0051;
                        tcs.SetResult(false);
                        return await tcs.Task;
                    }
                    else
                    {
                        // Any status other than OK or NotFound shows the generic error and empties
                        // the list.
                        ErrorMessageSearchedAddress = AppText.VAL0055;
                        Addresses = new ObservableCollection<AddressPrediction>();
                        tcs.SetResult(false);
                        return await tcs.Task;
                    }
                }
                tcs.SetResult(true);
                return await tcs.Task;
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
                ErrorMessageSearchedAddress = AppText.VAL0055;
                Addresses = new ObservableCollection<AddressPrediction>();
                tcs.SetResult(false);
                return await tcs.Task;
            }
            finally
            {
                // Runs on every return path, including the offline path, which has already cleared
                // IsBusy itself.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Runs on the timer's thread and searches with the text current when it fires, not the
        /// text at the last keystroke.
        /// </summary>
        private void TimerElapsed(object sender, ElapsedEventArgs e)
        {
            IsBusy = true;
            ServiceUtilities.MainThread.BeginInvokeOnMainThread(() => Search(_searchedAddress));
        }

        /// <summary>
        /// Only a non-empty address is selected. GetLocation has already shown a message for most
        /// failures, so nothing is reported here.
        /// </summary>
        private async Task UseCurrentLocation()
        {
            var reverseGeocodingResult = await GetLocation();
            if (!string.IsNullOrEmpty(reverseGeocodingResult.Address))
            {
                var addressPrediction = new AddressPrediction(reverseGeocodingResult.Id, reverseGeocodingResult.Address);
                SelectAddressCommand.Execute(addressPrediction);
            }
        }

        /// <summary>
        /// Checks in order: connectivity, location services, permission for the platform, a
        /// position fix and then reverse geocoding. Most failures hide the overlay, show a message
        /// and return a Failed result. The finally block hides the overlay again on every path.
        /// </summary>
        private async Task<ReverseGeocodingResult> GetLocation()
        {
            try
            {
                ServiceUtilities.Dialog.ShowLoadingOverlay();
                if (!HttpUtilities.IsConnected())
                {
                    await ServiceUtilities.Dialog.HideProgressOverlay();
                    await ServiceUtilities.Dialog.ShowMessageDialog(Resx.MessageResources.MSG0077.GetMessage());
                    return new ReverseGeocodingResult(ReverseGeocodingStatus.Failed);
                }

                if (!await ServiceUtilities.Location.IsLocationEnabled())
                {
                    await ServiceUtilities.Dialog.HideProgressOverlay();
                    await ServiceUtilities.Dialog.ShowMessageDialog(Resx.MessageResources.MSG0080.GetMessage());
                    return new ReverseGeocodingResult(ReverseGeocodingStatus.Failed);
                }

                // On Android a missing permission returns Failed without its own message dialog.
                if (DeviceUtilities.IsAndroid && !await PermissionUtilities.HasLocationPermission())
                {
                    return new ReverseGeocodingResult(ReverseGeocodingStatus.Failed);
                }

                if (DeviceUtilities.IsIOS && !await ServiceUtilities.Location.HasLocationPermission())
                {
                    await ServiceUtilities.Dialog.HideProgressOverlay();
                    // Devices on iOS major version 13 get a different permission message from all
                    // other versions.
                    var messageResource = ServiceUtilities.DeviceInfo.Version.Major == 13 ? Resx.MessageResources.MSG0107 : Resx.MessageResources.MSG0108;
                    await ServiceUtilities.Dialog.ShowMessageDialog(messageResource.GetMessage());
                    return new ReverseGeocodingResult(ReverseGeocodingStatus.Failed);
                }

                var location = await ServiceUtilities.Location.GetLocation();
                if (location == null)
                {
                    await ServiceUtilities.Dialog.HideProgressOverlay();
                    await ServiceUtilities.Dialog.ShowMessageDialog(Resx.MessageResources.MSG0079.GetMessage());
                    return new ReverseGeocodingResult(ReverseGeocodingStatus.Failed);
                }

                var geocodingResult = await ServiceUtilities.GoogleMapsApi.ReverseGeocode(location.Latitude, location.Longitude);
                if (string.IsNullOrEmpty(geocodingResult.Address))
                {
                    await ServiceUtilities.Dialog.HideProgressOverlay();
                    await ServiceUtilities.Dialog.ShowMessageDialog(Resx.MessageResources.MSG0079.GetMessage());
                    return new ReverseGeocodingResult(ReverseGeocodingStatus.Failed);
                }

                return geocodingResult;
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
                return new ReverseGeocodingResult(ReverseGeocodingStatus.Failed);
            }
            finally
            {
                await ServiceUtilities.Dialog.HideProgressOverlay();
            }
        }
        #endregion Methods
    }
}

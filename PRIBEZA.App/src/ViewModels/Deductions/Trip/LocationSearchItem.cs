/*
 * A view model for one location field in a trip search. It keeps the typed text as a validatable
 * value, a list of address predictions, and the place id and coordinates once a location is
 * resolved. Leaving the field hides the predictions and starts a delayed validation. Typed text is
 * matched against predictions only after RemoveSpacesAndCommas is applied to both sides. An exact
 * match records the prediction's Id and sets IsLocationFound; otherwise the item is cleared for a
 * manual trip.
 */
using System;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models;
using static PRIBEZA.App.Utilities.ServiceUtilities;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace PRIBEZA.App.ViewModels.Deductions.Trip
{
    public class LocationSearchItem : BaseViewModel<LocationSearchItem>
    {
        private bool _displayLocationsList;

        private bool _isEntryFocused;

        public ValidatableObject<LocationSearchItem, string> LocationInput { get; set; }

        public bool IsLocationFound { get; set; }

        public bool IsMandatory { get; set; }

        public string LocationPlaceId { get; set; }

        public string Longtitude { get; set; }
        public string Latitude { get; set; }

        /// <summary>
        /// The setter raises a change notification on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public bool DisplayLocationsList
        {
            get
            {
                return _displayLocationsList;
            }

            set
            {
                _displayLocationsList = value;
                TriggerPropertyChanged(nameof(DisplayLocationsList));
            }
        }

        /// <summary>
        /// Reordering code assigns a new collection instead of changing the old one, so the
        /// setter's notification tells bindings to refresh.
        /// </summary>
        public ObservableCollection<AddressPrediction> PredictionAddresses
        {
            get
            {
                return _predictionAddresses;
            }

            set
            {
                _predictionAddresses = value;
                TriggerPropertyChanged(nameof(PredictionAddresses));
            }
        }

        private ObservableCollection<AddressPrediction> _predictionAddresses = new ObservableCollection<AddressPrediction>();

        public bool IsEntryFocused
        {
            get
            {
                return _isEntryFocused;
            }

            // Losing focus hides the prediction list and starts validation without awaiting it.
            // Gaining focus only stores the flag and notifies.
            set
            {
                _isEntryFocused = value;
                if (!_isEntryFocused)
                {
                    DisplayLocationsList = false;
                    ExecuteValidate();
                }

                TriggerPropertyChanged(nameof(IsEntryFocused));
            }
        }

        public LocationSearchItem()
        {
            InitialiseProperties();
        }

        public void InitialiseProperties()
        {
            LocationInput = new ValidatableObject<LocationSearchItem, string>(this, nameof(LocationInput),
                string.Empty);
        }

        /// <summary>
        /// Waits 500 ms, then validates in a continuation. The task is discarded by the focus
        /// setter, so exceptions are logged here rather than passed on.
        /// </summary>
        private async Task ExecuteValidate()
        {
            await Task.Delay(500).ContinueWith(sender =>
            {
                try
                {
                    LocationInput.Validate();
                }
                catch (Exception ex)
                {
                    ex.LogError();
                }
            });
        }

        public bool IsPartialLocationFoundInPredictionList()
        {
            string enteredAddress = LocationInput.Value;
            // Prefix test: true when any prediction, after normalising, starts with the normalised
            // typed text.
            return PredictionAddresses.ToList().FindIndex(x => x.Address.RemoveSpacesAndCommas().StartsWith(enteredAddress.RemoveSpacesAndCommas())) > -1;
        }

        /// <summary>
        /// Search location on prediction list and move it to top of list if found
        /// </summary>
        public bool SearchAndMoveFoundLocationToTop(bool isStartWithSearchOnly)
        {
            int foundIndex = -1;
            // The prediction list is read and replaced inside this main-thread action, and
            // foundIndex is set from within it.
            MainThread.BeginInvokeOnMainThread(() => 
            {
                try
                {
                    if (PredictionAddresses != null && PredictionAddresses.Any())
                    {
                        string enteredAddress = LocationInput.Value;
                        var predictionList = PredictionAddresses.ToList();
                        // A prefix search accepts partial input, while the other branch needs the
                        // whole normalised address to be equal.
                        if (isStartWithSearchOnly)
                        {
                            foundIndex = predictionList.FindIndex(x => x.Address.RemoveSpacesAndCommas().StartsWith(enteredAddress.RemoveSpacesAndCommas()));
                        }
                        else
                        {
                            foundIndex = predictionList.FindIndex(x => x.Address.RemoveSpacesAndCommas() == enteredAddress.RemoveSpacesAndCommas());
                        }
                        // Index 0 is already on top and -1 means no match, so only later hits are
                        // moved. For example, a match at index 2 of [A, B, C] gives [C, A, B].
                        if (foundIndex > 0)
                        {
                            AddressPrediction foundTemp = predictionList[foundIndex];
                            predictionList.RemoveAt(foundIndex);
                            predictionList.Insert(0, foundTemp);
                            PredictionAddresses = new ObservableCollection<AddressPrediction>(predictionList);
                        }
                    }
                }
                catch (Exception ex)
                {
                    ex.LogError();
                }
            });
            // True for a match at any index, including 0 where nothing moved.
            return foundIndex > -1;
        }

        public bool IsEnterLocationMatchPrediction()
        {
            return PredictionAddresses != null
                && PredictionAddresses.Any(x => x.Address.RemoveSpacesAndCommas() == LocationInput.Value.RemoveSpacesAndCommas());
        }

        /// <summary>
        /// If entered address is exactly match with one of found addresses, treat as a exact location
        /// is found otherwise treat as a manual trip
        /// </summary>
        public bool VerifyEnterLocationMatchSearchResult()
        {
            if (IsEnterLocationMatchPrediction())
            {
                // Uses the same predicate as IsEnterLocationMatchPrediction, so a match is present
                // here. If several predictions match, the first is taken. Longtitude and Latitude
                // are not set here.
                AddressPrediction foundMatchAddress = PredictionAddresses.First(x => x.Address.RemoveSpacesAndCommas() == LocationInput.Value.RemoveSpacesAndCommas());
                this.LocationPlaceId = foundMatchAddress.Id;
                this.IsLocationFound = true;
            }
            else
            {
                IsLocationFound = false;
                ClearValueForManualTrip();
            }
            // Validation runs in both branches, after IsLocationFound has been updated.
            LocationInput.Validate();
            return IsLocationFound;
        }

        public void ClearValueForManualTrip()
        {
            // Cleared to empty strings, not null. The predictions are also replaced by an empty
            // collection.
            Longtitude = Latitude = string.Empty;
            LocationPlaceId = string.Empty;
            PredictionAddresses = new ObservableCollection<AddressPrediction>();
            LocationInput.Validate();
        }
    }
}

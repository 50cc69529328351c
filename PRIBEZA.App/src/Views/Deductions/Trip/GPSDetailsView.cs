/*
 * Shows the form for one GPS trip, bound to a GPSDetailsViewModel built from the trip and given
 * the page's field error announcer. The distance is either the measured one or a typed one: the
 * manual switch shows the typed field, and the total appears below with its error message. Loading
 * goes through the view model, and then the page hides the progress overlay. The back button and
 * the platform back key both run HandleCancelChanges.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.Trip;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms;

namespace PRIBEZA.App.Views.Deductions.Trip
{
    /// <summary>
    /// The details of a GPS trip, new from tracking or saved: its date, use, addresses, reason and
    /// distance, measured or typed, to save or delete.
    /// </summary>
    public class GPSDetailsView : BaseContentPage<GPSDetailsViewModel>, IDataInitialisation
    {
        public override string AnalyticsScreenName => "myDeductions GPS Trip";

        public override FeatureName AnalyticsFeatureName => FeatureName.MyDeductions;

        public GPSDetailsView(TripModel trip)
        {
            Title = "GPS trip";
            BindingContext = ViewModel = new GPSDetailsViewModel(AnalyticsContext, AnnounceFieldValidationErrors, trip);

            var total = new Label();
            // A TotalDistance of 12.5 reads "Total 12.5 km".
            total.SetBinding(Label.TextProperty, nameof(GPSDetailsViewModel.TotalDistance), stringFormat: "Total {0} km");
            var calculated = new Label();
            calculated.SetBinding(Label.TextProperty, nameof(GPSDetailsViewModel.CalculatedDistance), stringFormat: "Measured {0} km");
            // The measured distance shows only while DisplayCalculatedDistance is set.
            calculated.SetBinding(IsVisibleProperty, nameof(GPSDetailsViewModel.DisplayCalculatedDistance));
            var manualDistance = DeductionViews.EntryField("Total km (manual)", nameof(GPSDetailsViewModel.ManualDistance), Keyboard.Numeric);
            // The manual field and the switch below share IsManuallyEntered, so turning the switch
            // on shows the field.
            manualDistance.SetBinding(IsVisibleProperty, nameof(GPSDetailsViewModel.IsManuallyEntered));
            var manual = DeductionViews.SwitchRow("Enter distance manually", nameof(GPSDetailsViewModel.IsManuallyEntered));
            // IsManualToggleEnabled can lock the switch, which keeps the current choice between
            // measured and typed.
            manual.SetBinding(IsEnabledProperty, nameof(GPSDetailsViewModel.IsManualToggleEnabled));
            var tripCount = new Entry { Placeholder = "Number of trips", Keyboard = Keyboard.Numeric };
            tripCount.SetBinding(Entry.TextProperty, nameof(GPSDetailsViewModel.TripCount));
            var totalError = DeductionViews.BoundLabel(nameof(GPSDetailsViewModel.TotalDistanceErrorMessage));
            var delete = DeductionViews.CommandButton("Delete", nameof(GPSDetailsViewModel.DeleteCommand));
            // Delete shows only while CanDelete is set.
            delete.SetBinding(IsVisibleProperty, nameof(GPSDetailsViewModel.CanDelete));
            var save = DeductionViews.CommandButton("Save", nameof(GPSDetailsViewModel.SaveCommand));
            // Save's visibility comes from ReadOnlyMode passed through NotConverter, not from a
            // flag of its own.
            save.SetBinding(IsVisibleProperty, nameof(GPSDetailsViewModel.ReadOnlyMode), converter: new Converters.NotConverter());

            var form = DeductionViews.FormContent(
                DeductionViews.BoundLabel(nameof(GPSDetailsViewModel.VehicleName), FontAttributes.Bold),
                DeductionViews.DateField("Date", nameof(GPSDetailsViewModel.Date)),
                TripViews.TripTypeFields(),
                DeductionViews.EntryField("Start location", nameof(GPSDetailsViewModel.StartAddress)),
                DeductionViews.EntryField("End location", nameof(GPSDetailsViewModel.EndAddress)),
                DeductionViews.EntryField("Reason for travel", nameof(GPSDetailsViewModel.TripDetails)),
                manual, calculated, manualDistance,
                DeductionViews.SwitchRow("Return trip", nameof(GPSDetailsViewModel.RecordReturnTrip)),
                tripCount, total, totalError, save, delete,
                DeductionViews.CommandButton("Cancel", nameof(GPSDetailsViewModel.CancelCommand)));
            Content = form;
        }

        public bool DataStale => ViewModel.DataStale;

        public bool WillDisplayLoadingOverlay => ViewModel.WillDisplayLoadingOverlay;

        /// <summary>
        /// Loads the trip, then hides the loading overlay navigation showed meanwhile.
        /// </summary>
        public async Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None)
        {
            // The view model's result is kept and returned only after the overlay is hidden, so
            // the overlay is hidden whether the result is true or false.
            var result = await ViewModel.InitialiseDataAsync(retryCommand, options);
            await ServiceUtilities.Dialog.HideProgressOverlay();
            return result;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This is called each time the page appears, after base.OnAppearing.
            ViewModel.DisplayWarningMessagesOnLoad();
        }

        /// <summary>
        /// Leaving is decided by HandleCancelChanges, not by the navigation stack.
        /// </summary>
        public override Task OnBack() => ViewModel.HandleCancelChanges();

        protected override bool OnBackButtonPressed()
        {
            OnBack();
            // Returning true keeps the platform from popping the page; OnBack is called but not
            // awaited.
            return true;
        }
    }
}

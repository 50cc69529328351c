/*
 * Lays out the point to point trip form over a PointToPointViewModel. The view model receives the
 * trip and the page's AnnounceFieldValidationErrors. Fields bind by property name. IsManual and
 * IsAuto choose between a typed kilometre entry and the route distance label. Other flags hide the
 * trip count, the favourite switch, Save and Delete until the view model allows them. Tapping
 * either address runs a search command from the view model. Back presses and OnBack both go
 * through HandleLeaveRecord instead of leaving the page directly.
 */
using System.Threading.Tasks;
using PRIBEZA.App.Converters;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.Trip;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms;

namespace PRIBEZA.App.Views.Deductions.Trip
{
    /// <summary>
    /// A point to point trip: its date, use, the start and end found by address search, and the
    /// distance by the route or typed, with return and repeat counts; it can be kept as a
    /// favourite.
    /// </summary>
    public class PointToPointView : BaseContentPage<PointToPointViewModel>
    {
        public override string AnalyticsScreenName => "myDeductions Point To Point Trip";

        public override FeatureName AnalyticsFeatureName => FeatureName.MyDeductions;

        public PointToPointView(TripModel trip)
        {
            Title = "Point to point trip";
            // AnnounceFieldValidationErrors is handed over as a delegate, so the view model can
            // ask the page to announce validation errors.
            BindingContext = ViewModel = new PointToPointViewModel(AnalyticsContext, AnnounceFieldValidationErrors, trip);

            var manualKm = new Entry { Placeholder = "Total km (manual)", Keyboard = Keyboard.Numeric };
            manualKm.SetBinding(Entry.TextProperty, nameof(PointToPointViewModel.ManualKm));
            // The entry and its error label share one layout, so one IsVisible binding hides both
            // together.
            var manualKmField = new StackLayout { Children = { manualKm, DeductionViews.BoundLabel(nameof(PointToPointViewModel.ErrorMsgManualKm)) } };
            manualKmField.SetBinding(IsVisibleProperty, nameof(PointToPointViewModel.IsManual));
            var routeDistance = DeductionViews.BoundLabel(nameof(PointToPointViewModel.TripDistance));
            // IsManual and IsAuto are separate properties. The view does not tie them to each
            // other, so it is the view model that keeps only one of these controls visible.
            routeDistance.SetBinding(IsVisibleProperty, nameof(PointToPointViewModel.IsAuto));
            var tripCount = new Entry { Placeholder = "Number of trips", Keyboard = Keyboard.Numeric };
            tripCount.SetBinding(Entry.TextProperty, nameof(PointToPointViewModel.MultiTripCounter));
            tripCount.SetBinding(IsVisibleProperty, nameof(PointToPointViewModel.ShowMultipleTrips));
            var favourite = DeductionViews.SwitchRow("Save as a favourite trip", nameof(PointToPointViewModel.IsFavouriteTrip));
            favourite.SetBinding(IsVisibleProperty, nameof(PointToPointViewModel.IsSaveFavouriteTripVisible));
            var save = DeductionViews.CommandButton("Save", nameof(PointToPointViewModel.SaveCommand));
            // Save and Delete are hidden, not just disabled, while CanSave or CanDelete is false.
            save.SetBinding(IsVisibleProperty, nameof(PointToPointViewModel.CanSave));
            var delete = DeductionViews.CommandButton("Delete", nameof(PointToPointViewModel.DeleteCommand));
            delete.SetBinding(IsVisibleProperty, nameof(PointToPointViewModel.CanDelete));

            Content = DeductionViews.FormContent(
                DeductionViews.BoundLabel(nameof(PointToPointViewModel.VehicleName), FontAttributes.Bold),
                DeductionViews.DateField("Date", nameof(PointToPointViewModel.Date)),
                TripViews.TripTypeFields(),
                AddressField("Start location", nameof(PointToPointViewModel.StartAddress), nameof(PointToPointViewModel.ErrorMsgStartAddress), nameof(PointToPointViewModel.NavigateToSearchStartLocationCommand)),
                AddressField("End location", nameof(PointToPointViewModel.EndAddress), nameof(PointToPointViewModel.ErrorMsgEndAddress), nameof(PointToPointViewModel.NavigateToSearchEndLocationCommand)),
                DeductionViews.EntryField("Reason for travel", nameof(PointToPointViewModel.ReasonForTravel)),
                DeductionViews.SwitchRow("Enter distance manually", nameof(PointToPointViewModel.IsManual)),
                routeDistance, manualKmField,
                DeductionViews.SwitchRow("Return trip", nameof(PointToPointViewModel.IsReturnTrip)),
                tripCount,
                DeductionViews.BoundLabel(nameof(PointToPointViewModel.DisplayTotalKm), FontAttributes.Bold),
                DeductionViews.BoundLabel(nameof(PointToPointViewModel.ErrorMsgTotalKm)),
                favourite, save, delete,
                DeductionViews.CommandButton("Cancel", nameof(PointToPointViewModel.CancelCommand)));
        }

        /// <summary>
        /// Returns HandleLeaveRecord's task, so a caller can await the view model's leave handling.
        /// </summary>
        public override Task OnBack() => ViewModel.HandleLeaveRecord();

        protected override bool OnBackButtonPressed()
        {
            // The task is not awaited, because this override must return at once. Returning true
            // tells Xamarin.Forms the press is handled, so the platform does not pop the page; any
            // leaving is left to HandleLeaveRecord.
            OnBack();
            return true;
        }

        /// <summary>
        /// An address shown as text; tapping it opens the address search.
        /// </summary>
        private static View AddressField(string title, string addressPath, string errorPath, string searchCommandPath)
        {
            var address = new Label();
            // The title becomes a prefix of the format, so with the title "End location" the label
            // reads "End location: " followed by the bound address.
            address.SetBinding(Label.TextProperty, addressPath, stringFormat: title + ": {0}");
            var tap = new TapGestureRecognizer();
            // The command is bound by path, not passed in, so it resolves against the binding
            // context the label inherits from the page.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, searchCommandPath);
            address.GestureRecognizers.Add(tap);
            var error = DeductionViews.BoundLabel(errorPath);
            // Visibility uses the same path as the error text, passed through
            // NotNullOrWhiteSpaceConverter.
            error.SetBinding(IsVisibleProperty, errorPath, converter: new NotNullOrWhiteSpaceConverter());
            // A spacing of 2 keeps the error directly under its address.
            return new StackLayout { Spacing = 2, Children = { address, error } };
        }
    }
}

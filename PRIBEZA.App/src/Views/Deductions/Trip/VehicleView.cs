/*
 * Lays out the vehicles page over a VehicleViewModel. At the top are a picker of registrations and
 * a logbook label. Under them are action buttons, each shown by its own flag, then a form that
 * adds a vehicle using three option pickers. The two trip buttons depend on HasSelectedVehicle,
 * while the favourite, start logbook and close logbook buttons follow separate flags, so several
 * can show at once. The Uri constructor builds the same page and does not read its argument. Data
 * loading is forwarded to the view model.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.Trip;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms;

namespace PRIBEZA.App.Views.Deductions.Trip
{
    /// <summary>
    /// The vehicles: add one; for the chosen vehicle record a trip or start or close its logbook.
    /// </summary>
    public class VehicleView : BaseContentPage<VehicleViewModel>, IDataInitialisation
    {
        public override string AnalyticsScreenName => "myDeductions Vehicles";

        public override FeatureName AnalyticsFeatureName => FeatureName.MyDeductions;

        public VehicleView()
        {
            Title = "Vehicles";
            BindingContext = ViewModel = new VehicleViewModel(AnalyticsContext);

            var vehicle = new Picker { Title = "Vehicle" };
            vehicle.SetBinding(Picker.ItemsSourceProperty, nameof(VehicleViewModel.VehicleRegistrations));
            // The index is bound, not the item, so the view model works with positions in
            // VehicleRegistrations; a Picker uses -1 when nothing is selected.
            vehicle.SetBinding(Picker.SelectedIndexProperty, nameof(VehicleViewModel.SelectedVehicleIndex));
            var logbook = DeductionViews.BoundLabel(nameof(VehicleViewModel.LogbookText));
            // The logbook text is hidden until a vehicle is selected.
            logbook.SetBinding(IsVisibleProperty, nameof(VehicleViewModel.HasSelectedVehicle));

            // The add vehicle fields sit below the actions and stay visible whether or not a
            // vehicle is selected.
            Content = DeductionViews.FormContent(
                vehicle, logbook,
                VisibleWhen(DeductionViews.CommandButton("Record a GPS trip", nameof(VehicleViewModel.RecordGPSTripCommand)), nameof(VehicleViewModel.HasSelectedVehicle)),
                VisibleWhen(DeductionViews.CommandButton("Record a point to point trip", nameof(VehicleViewModel.RecordPointToPointTripCommand)), nameof(VehicleViewModel.HasSelectedVehicle)),
                VisibleWhen(DeductionViews.CommandButton("Trip from a favourite", nameof(VehicleViewModel.FavouriteTripCommand)), nameof(VehicleViewModel.HasFavouriteTrips)),
                VisibleWhen(DeductionViews.CommandButton("Start a logbook", nameof(VehicleViewModel.StartLogbookCommand)), nameof(VehicleViewModel.CanStartLogbook)),
                VisibleWhen(DeductionViews.CommandButton("Close the logbook", nameof(VehicleViewModel.CloseLogbookCommand)), nameof(VehicleViewModel.HasOpenLogbook)),
                new Label { Text = "Add a vehicle", FontAttributes = FontAttributes.Bold },
                DeductionViews.EntryField("Registration", nameof(VehicleViewModel.VehicleRegistration)),
                OptionPicker("Who owns the vehicle", nameof(VehicleViewModel.OwnershipOptions), nameof(VehicleViewModel.VehicleOwnershipIndex)),
                OptionPicker("Vehicle type", nameof(VehicleViewModel.CapacityOptions), nameof(VehicleViewModel.VehicleCapacityIndex)),
                OptionPicker("Engine", nameof(VehicleViewModel.EngineOptions), nameof(VehicleViewModel.VehicleEngineIndex)),
                DeductionViews.CommandButton("Add vehicle", nameof(VehicleViewModel.AddVehicleCommand)));
        }

        /// <summary>
        /// Opened from a reminder's link.
        /// </summary>
        public VehicleView(Uri uri) : this()
        {
        }

        /// <summary>
        /// These three members only pass through to the view model, so staleness, the loading
        /// overlay and loading itself are all decided there.
        /// </summary>
        public bool DataStale => ViewModel.DataStale;

        public bool WillDisplayLoadingOverlay => ViewModel.WillDisplayLoadingOverlay;

        public Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None) =>
            ViewModel.InitialiseDataAsync(retryCommand, options);

        /// <summary>
        /// Binds IsVisible to the given path and returns the same view, so it can be used inline in
        /// the list passed to FormContent.
        /// </summary>
        private static View VisibleWhen(View view, string path)
        {
            view.SetBinding(IsVisibleProperty, path);
            return view;
        }

        /// <summary>
        /// Binds the options to itemsPath and the chosen position to indexPath. For example, index
        /// 1 means the second entry of OwnershipOptions. The view model keeps only that number, not
        /// the option itself.
        /// </summary>
        private static View OptionPicker(string title, string itemsPath, string indexPath)
        {
            var picker = new Picker { Title = title };
            picker.SetBinding(Picker.ItemsSourceProperty, itemsPath);
            picker.SetBinding(Picker.SelectedIndexProperty, indexPath);
            return picker;
        }
    }
}

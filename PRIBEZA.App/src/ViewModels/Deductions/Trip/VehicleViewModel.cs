/*
 * Keeps the user's vehicles and which one is chosen, and derives from the chosen vehicle its open
 * logbook and the favourite-trip flag that drive the page's buttons. Setting SelectedVehicleIndex
 * is the path that reloads that state. InitialiseData and AddVehicle both go through it, resetting
 * the backing field to -1 first so the setter sees a change. The messenger subscriptions only mark
 * the data stale; the reload itself waits for InitialiseData. The trip and logbook commands each
 * push a page built around the chosen vehicle's key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Attributes;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Messages;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Models.Messages;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views.Deductions.Trip;
using TinyMessenger;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Deductions.Trip
{
    /// <summary>
    /// The user's vehicles: adding one, and for the chosen vehicle recording a trip (by GPS, point
    /// to point or from a favourite) and starting or closing its logbook.
    /// </summary>
    public class VehicleViewModel : BaseViewModel<VehicleViewModel>
    {
        /// <summary>
        /// These tokens hold the two messenger subscriptions made in the constructor.
        /// </summary>
        private readonly TinyMessageSubscriptionToken _logbookSavedToken;
        private readonly TinyMessageSubscriptionToken _recordsUpdatedToken;
        private List<VehicleModel> _vehicles = new List<VehicleModel>();
        /// <summary>
        /// -1 means no vehicle is chosen; SelectedVehicle treats any index outside the list as
        /// none.
        /// </summary>
        private int _selectedVehicleIndex = -1;
        private VehicleLogbookModel _openLogbook;
        private bool _hasFavouriteTrips;

        public VehicleViewModel(Func<AnalyticsContext> analyticsContext) : base(analyticsContext)
        {
            VehicleRegistration = new ValidatableObject<VehicleViewModel, string>(this, nameof(VehicleRegistration), string.Empty);

            // A logbook or trip saved from here marks the vehicles to be read again when the page
            // shows again.
            _logbookSavedToken = ServiceUtilities.Messenger.Subscribe<LogbookSavedMessage>(_ => DataStale = true);
            _recordsUpdatedToken = ServiceUtilities.Messenger.Subscribe<RecordsUpdatedMessage>(_ => DataStale = true);
        }

        #region Properties

        /// <summary>
        /// Built fresh from _vehicles on each read. The picker learns of new items only when a
        /// change is raised for this name after a reload.
        /// </summary>
        public List<string> VehicleRegistrations => _vehicles.Select(x => x.VehicleRegistration).ToList();

        public int SelectedVehicleIndex
        {
            get => _selectedVehicleIndex;
            set
            {
                // SetProperty returns false when the value is unchanged, so choosing the same
                // index again does not reload the logbook. InitialiseData and AddVehicle set the
                // field to -1 first to get a reload.
                if (SetProperty(ref _selectedVehicleIndex, value))
                {
                    LoadSelectedVehicle();
                }
            }
        }

        /// <summary>
        /// Both ends are checked, so an index left over from a longer list yields null instead of
        /// throwing.
        /// </summary>
        public VehicleModel SelectedVehicle => SelectedVehicleIndex >= 0 && SelectedVehicleIndex < _vehicles.Count ? _vehicles[SelectedVehicleIndex] : null;

        public bool HasSelectedVehicle => SelectedVehicle != null;

        public bool HasOpenLogbook => _openLogbook != null;

        public bool CanStartLogbook => HasSelectedVehicle && !HasOpenLogbook;

        /// <summary>
        /// The start date is shown day first, as dd/MM/yyyy.
        /// </summary>
        public string LogbookText => _openLogbook == null ? "No open logbook" : $"Logbook open since {_openLogbook.LogbookStartDate:dd/MM/yyyy}";

        public bool HasFavouriteTrips
        {
            // The stored flag reflects favourite trips of any vehicle, but it reads true only
            // while a vehicle is chosen, since the favourite command needs one.
            get => _hasFavouriteTrips && HasSelectedVehicle;
            set => SetProperty(ref _hasFavouriteTrips, value);
        }

        public ValidatableObject<VehicleViewModel, string> VehicleRegistration { get; }

        public List<VehicleOwnership> Ownerships { get; } = EnumExtensions.GetListOfEnumMembers<VehicleOwnership>();

        public List<string> OwnershipOptions => Ownerships.Select(x => x.GetDescription()).ToList();

        public int VehicleOwnershipIndex { get; set; }

        /// <summary>
        /// Capacities are sorted by their Order attribute. Members without one get a null key,
        /// which OrderBy places before any number.
        /// </summary>
        public List<VehicleCapacity> Capacities { get; } = EnumExtensions.GetListOfEnumMembers<VehicleCapacity>().OrderBy(x => x.GetAttributeOfType<OrderAttribute>()?.Order).ToList();

        public List<string> CapacityOptions => Capacities.Select(x => x.GetDescription()).ToList();

        public int VehicleCapacityIndex { get; set; }

        public List<VehicleEngine> Engines { get; } = EnumExtensions.GetListOfEnumMembers<VehicleEngine>();

        public List<string> EngineOptions => Engines.Select(x => x.GetDescription()).ToList();

        public int VehicleEngineIndex { get; set; }

        #endregion

        #region Commands

        public ICommand AddVehicleCommand => new Command(async () => await AddVehicle());

        /// <summary>
        /// Each of these commands requires a chosen vehicle, because SelectedVehicle.PK is read
        /// when the command runs.
        /// </summary>
        public ICommand RecordGPSTripCommand => new Command(async () =>
            await AppNavigation.PushPage(new GPSTrackingView(new TripModel { VehicleId = SelectedVehicle.PK })));

        /// <summary>
        /// A point-to-point trip starts dated today, taken from DateUtilities with the time part
        /// dropped.
        /// </summary>
        public ICommand RecordPointToPointTripCommand => new Command(async () =>
            await AppNavigation.PushPage(new PointToPointView(new TripModel { VehicleId = SelectedVehicle.PK, Date = DateUtilities.DateTime.Now.Date })));

        public ICommand FavouriteTripCommand => new Command(async () =>
            await AppNavigation.PushPage(new FavouriteTripSelectionView(new TripListItemModel { VehicleID = SelectedVehicle.PK })));

        public ICommand StartLogbookCommand => new Command(async () =>
            await AppNavigation.PushPage(new StartLogbookView(new VehicleLogbookListItemModel { VehicleID = SelectedVehicle.PK })));

        /// <summary>
        /// Closing passes the open logbook loaded for the chosen vehicle together with its key.
        /// </summary>
        public ICommand CloseLogbookCommand => new Command(async () =>
            await AppNavigation.PushPage(new CloseLogbookView(new VehicleLogbookListItemModel { LogbookModel = _openLogbook, VehicleID = SelectedVehicle.PK })));

        #endregion

        #region Methods

        /// <summary>
        /// Reads the vehicles and keeps the chosen one, or chooses the first.
        /// </summary>
        public override bool InitialiseData()
        {
            try
            {
                // The chosen vehicle is remembered by key, not by index, because the reloaded list
                // may hold vehicles in a different order or number.
                var selectedId = SelectedVehicle?.PK;
                _vehicles = VehicleManager.Instance.GetAllVehicles().ToList();
                TriggerPropertyChanged(nameof(VehicleRegistrations));
                // If the earlier vehicle is gone or none was chosen, the index is -1. The first
                // vehicle is then chosen, and an empty list keeps -1.
                var index = _vehicles.FindIndex(x => x.PK == selectedId);
                // Reset so the setter below sees a change whenever the new index is 0 or more,
                // even when the same vehicle keeps the same index.
                _selectedVehicleIndex = -1;
                SelectedVehicleIndex = index >= 0 ? index : (_vehicles.Any() ? 0 : -1);
                DataStale = false;
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }

            return true;
        }

        private void LoadSelectedVehicle()
        {
            _openLogbook = SelectedVehicle == null ? null : VehicleLogbookManager.Instance.GetOpenLogbook(SelectedVehicle.PK);
            // Read again on every vehicle change, although the call takes no vehicle.
            HasFavouriteTrips = TripManager.Instance.GetFavouriteTrips().Any();
            // These derived properties have no setters, so each change is announced here after the
            // fields they read are updated.
            TriggerPropertyChanged(nameof(SelectedVehicle));
            TriggerPropertyChanged(nameof(HasSelectedVehicle));
            TriggerPropertyChanged(nameof(HasOpenLogbook));
            TriggerPropertyChanged(nameof(CanStartLogbook));
            TriggerPropertyChanged(nameof(LogbookText));
            TriggerPropertyChanged(nameof(HasFavouriteTrips));
        }

        /// <summary>
        /// Saves the new vehicle from the form and chooses it.
        /// </summary>
        private async Task AddVehicle()
        {
            try
            {
                // The registration, the owner and the vehicle type must be given.
                VehicleRegistration.IsValid = !string.IsNullOrWhiteSpace(VehicleRegistration.Value);
                VehicleRegistration.ErrorText = VehicleRegistration.IsValid ? string.Empty : "Enter the vehicle's registration";
                // Index 0 of ownership and of capacity counts as not chosen, so the first member
                // of either list is never saved. For the engine, index 0 falls back to
                // VehicleEngine.Default.
                if (!VehicleRegistration.IsValid || VehicleOwnershipIndex <= 0 || VehicleCapacityIndex <= 0)
                {
                    await ServiceUtilities.Dialog.ShowMessageDialog(new Message { Title = "Vehicle", Description = "Enter the registration and select who owns the vehicle and its type" });
                    return;
                }

                var vehicle = new VehicleModel
                {
                    VehicleRegistration = VehicleRegistration.Value.Trim(),
                    VehicleOwnership = Ownerships[VehicleOwnershipIndex],
                    VehicleCapacity = Capacities[VehicleCapacityIndex],
                    VehicleEngine = VehicleEngineIndex > 0 ? Engines[VehicleEngineIndex] : VehicleEngine.Default
                };
                // Saving is followed by scheduling a backup notification. If either throws, the
                // rest is skipped: the form stays filled, the list is not reloaded, and the error
                // is only logged.
                VehicleManager.Instance.SaveVehicle(vehicle);
                await NotificationManager.ScheduleBackupNotification();
                VehicleRegistration.Value = string.Empty;
                // Cleared so InitialiseData does not keep the earlier choice and picks the first
                // vehicle; the new vehicle is then chosen by its key below.
                _selectedVehicleIndex = -1;
                InitialiseData();
                // If the saved vehicle is not in the reloaded list, FindIndex gives -1 and no
                // vehicle is chosen.
                SelectedVehicleIndex = _vehicles.FindIndex(x => x.PK == vehicle.PK);
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        #endregion
    }
}

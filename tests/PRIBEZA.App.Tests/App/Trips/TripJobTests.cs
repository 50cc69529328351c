/*
 * Drives the running app through its deductions trip, vehicle and logbook screens by sending text
 * commands and reading back the rendered screen text, then checks the stored records through the
 * managers on the UI thread. Most tests first reach the deductions home or the vehicles screen
 * through OpenHome or OpenVehicles, and OpenVehicles adds the test vehicle registered TRP001 only
 * when the vehicles screen does not already show it. Screen lines are addressed by the number
 * before their first dot, which LineOf and Toggle read. A preview session is created for each test
 * instance and disposed after the test.
 */
using System;
using System.IO;
using System.Linq;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Linux.Services;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Tests.App.SignedIn;
using PRIBEZA.App.Tests.App.Start;
using PRIBEZA.App.Utilities;
using Xunit;

namespace PRIBEZA.App.Tests.App.Trips
{
    /// <summary>
    /// The myDeductions trip, vehicle and logbook jobs, from the dashboard of the app as the host
    /// starts it, signed in (in preview mode), as myDeductions is on the More menu of signed-in
    /// users.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class TripJobTests : IDisposable
    {
        /// <summary>
        /// Heading that starts the deductions home screen; OpenHome keeps stepping until the screen
        /// text starts with it.
        /// </summary>
        private const string Home = "== myDeductions ==";
        /// <summary>
        /// Heading of the vehicles screen, reached both through the add-new flow and through the
        /// vehicle link, and returned to after a trip is saved.
        /// </summary>
        private const string Vehicles = "== Vehicles ==";

        private readonly AppFixture _app;

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own preview session,
        /// closed by Dispose.
        /// </summary>
        private readonly PreviewSession _session;

        public TripJobTests(AppFixture app)
        {
            _app = app;
            _session = new PreviewSession(app);
        }

        public void Dispose() => _session.Dispose();

        #region Helpers

        /// <summary>
        /// Opens myDeductions from the dashboard, going through its onboarding and profile the
        /// first time (employee and business "Plumbing Co") and past its one-off notices.
        /// </summary>
        private string OpenHome()
        {
            // Starting from the dashboard lets the More menu be tapped whatever screen the
            // previous test left open.
            _app.ReturnToDashboard();
            _app.Tap("[ More ]");
            var screen = _app.Tap("myDeductions");
            // At most 12 screens are stepped through before the assertion below fails; each pass
            // handles one onboarding, profile or notice screen.
            for (var i = 0; i < 12 && !screen.StartsWith(Home); i++)
            {
                if (screen.StartsWith("== Personalise =="))
                {
                    // The first two switches are turned on by index; the second is found on a
                    // freshly shown screen, since toggling the first changes the screen text.
                    Toggle(screen, 0);
                    screen = Toggle(_app.Device.Show(), 1);
                    Type(screen, "Business name", "Plumbing Co");
                    _app.Tap("[ Continue ]");
                    // After continuing, the deductions area is reopened from the dashboard so the
                    // loop resumes from its entry screen.
                    _app.ReturnToDashboard();
                    _app.Tap("[ More ]");
                    screen = _app.Tap("myDeductions");
                }
                else
                {
                    // A screen whose toolbar offers Skip takes it; any other screen is advanced
                    // with a tap on its Next, Get started or OK button.
                    screen = screen.Contains("toolbar: 1) Skip") ? _app.Send("toolbar 1") : _app.Tap("[ Next ]", "[ Get started ]", "[ OK ]");
                }
            }
            Assert.StartsWith(Home, screen);
            return screen;
        }

        /// <summary>
        /// Opens the vehicles by their link, as a reminder does, with the test's car chosen.
        /// </summary>
        private string OpenVehicles()
        {
            // OpenHome runs first so that any onboarding is finished before the link is followed
            // from the dashboard.
            OpenHome();
            _app.ReturnToDashboard();
            OpenLink("/myDeductions/Vehicle");
            // The link navigates on the UI thread and returns no screen, so the vehicles screen is
            // read through WaitFor on its heading.
            var screen = _app.Device.WaitFor(Vehicles);
            if (!screen.Contains("TRP001"))
            {
                screen = AddVehicle();
            }
            // The vehicle picker is set to the test car's position in the manager's vehicle list,
            // which Vehicle looks up afresh on each read.
            return _app.Send($"pick {LineOf(screen, "picker 'Vehicle'")} {Vehicle.Index}");
        }

        private string AddVehicle()
        {
            // Registration is typed first, and the owner picker's line is read from the screen
            // that typing returns; both pickers are then set to option 1.
            var screen = Type(_app.Device.Show(), "Registration", "TRP001");
            screen = _app.Send($"pick {LineOf(screen, "picker 'Who owns")} 1");
            _app.Send($"pick {LineOf(screen, "picker 'Vehicle type'")} 1");
            return _app.Tap("[ Add vehicle ]");
        }

        /// <summary>
        /// Looks up the test car in the manager's list on the UI thread and returns its key and its
        /// list position; with no TRP001 vehicle, FindIndex gives -1 and the list indexer throws.
        /// </summary>
        private (Guid PK, int Index) Vehicle => _app.Device.UiThread.Invoke(() =>
        {
            var vehicles = VehicleManager.Instance.GetAllVehicles().ToList();
            var index = vehicles.FindIndex(x => x.VehicleRegistration == "TRP001");
            return (vehicles[index].PK, index);
        });

        /// <summary>
        /// Resolves the path against the deductions base URI from the common values, then navigates
        /// to it on the UI thread as an app link.
        /// </summary>
        private void OpenLink(string path) =>
            _app.Device.UiThread.Invoke(() => ServiceUtilities.Navigation.NavigateFromAppLink(new Uri(new Uri(PRIBEZA.App.Common.Values.Deductions.UriValueBackup), path)));

        /// <summary>
        /// Searches the completed trips first, then the incomplete ones (0 is passed to both), for
        /// the first with the given description; it returns null when none matches, and the edit
        /// test relies on that.
        /// </summary>
        private TripModel Trip(string description) =>
            _app.Device.UiThread.Invoke(() => TripManager.Instance.GetCompletedTrips(0).Concat(TripManager.Instance.GetIncompleteTrips(0)).FirstOrDefault(x => x.Description == description));

        private void SaveTrip(TripModel trip) => _app.Device.UiThread.Invoke(() => TripManager.Instance.SaveTrip(trip));

        /// <summary>
        /// Builds an unsaved point-to-point sole-trader trip for today on the test car, with total
        /// and calculated distance both set to the given value; reading Vehicle.PK calls into the
        /// UI thread.
        /// </summary>
        private TripModel NewTrip(string description, decimal distance, bool isFavourite = false) => new TripModel
        {
            Date = DateTime.Now.Date,
            TripType = TripModel.TripUseType.SoleTrader,
            ClientType = ClientType.SoleTrader,
            TripTrackingMethod = TripModel.TrackingMethod.P2P,
            StartLocation = "100 George Street, Sydney NSW 2000",
            EndLocation = "1 Treasury Place, Parkes ACT 2600",
            TotalDistance = distance,
            CalculatedDistance = distance,
            MultiTripCounter = 1,
            Description = description,
            VehicleId = Vehicle.PK,
            CanClaimFlag = true,
            IsFavourite = isFavourite
        };

        /// <summary>
        /// Returns the number before the first dot of the first numbered line containing the text;
        /// for example, a line "7. entry 'Registration'" gives 7. It fails the test and prints the
        /// whole screen when no line matches.
        /// </summary>
        private static int LineOf(string screen, string text)
        {
            var line = screen.Split('\n').FirstOrDefault(x => char.IsDigit(x.FirstOrDefault()) && x.Contains(text));
            Assert.True(line != null, $"No line shows {text}:\n{screen}");
            return int.Parse(line.Substring(0, line.IndexOf('.')));
        }

        /// <summary>
        /// Types into the entry whose placeholder matches, found by its line number.
        /// </summary>
        private string Type(string screen, string placeholder, string text) => _app.Send($"type {LineOf(screen, $"entry '{placeholder}'")} {text}");

        /// <summary>
        /// Takes the index-th numbered switch line (counting from 0) and toggles it by its number;
        /// ElementAt throws when the screen has fewer switches than that.
        /// </summary>
        private string Toggle(string screen, int index)
        {
            var line = screen.Split('\n').Where(x => char.IsDigit(x.FirstOrDefault()) && x.Contains("switch:")).ElementAt(index);
            return _app.Send("toggle " + line.Substring(0, line.IndexOf('.')));
        }

        #endregion

        [Fact]
        public void GpsTrip_IsTrackedForAVehicleAddedFromTheHome_AndSavedWithItsDetails()
        {
            // Writes a five-line track file into the app's data folder and sets the Linux location
            // service's interval to 100 ms before the GPS trip is started below.
            File.WriteAllLines(Path.Combine(_app.DataFolder, "track.csv"), new[] { "-35.3005,149.1300,5", "-35.2950,149.1290,5", "-35.2900,149.1280,5", "-35.2850,149.1270,5", "-35.2790,149.1260,5" });
            LocationService_Linux.Interval = TimeSpan.FromMilliseconds(100);
            OpenHome();
            _app.Tap("[ Add new ]");
            // Adding new asks what to add; answering Trip is expected to land on the vehicles
            // screen.
            var screen = _app.Send("answer Trip");
            Assert.StartsWith(Vehicles, screen);
            if (!screen.Contains("TRP001"))
            {
                screen = AddVehicle();
            }

            _app.Send($"pick {LineOf(screen, "picker 'Vehicle'")} {Vehicle.Index}");
            _app.Tap("[ Record a GPS trip ]");
            screen = _app.Tap("[ Start ]");
            // An OK prompt that may follow Start is dismissed only when the screen shows it.
            if (screen.Contains("[ OK ]"))
            {
                _app.Tap("[ OK ]");
            }
            // Waits for the same distance that is asserted on the saved trip below.
            screen = _app.Device.WaitFor("Distance 2.42 km");
            _app.Tap("[ Stop ]");
            // After Stop, the form is read once its end address has been filled in, and the start
            // location is then checked on it.
            screen = _app.Device.WaitFor("10 Marcus Clarke Street");
            Assert.Contains("entry 'Start location': 1 Treasury Place", screen);
            Type(screen, "Reason for travel", "Site inspection");
            Assert.StartsWith(Vehicles, _app.Tap("[ Save ]"));

            // The saved trip is found by the reason typed on the form, which is stored as its
            // description.
            var trip = Trip("Site inspection");
            Assert.Equal(TripModel.TrackingMethod.GPS, trip.TripTrackingMethod);
            Assert.Equal(2.42m, trip.TotalDistance);
            Assert.Equal(Vehicle.PK, trip.VehicleId);
            Assert.False(trip.IsIncomplete());

            // a GPS trip kept without its end location is given its reason from the incomplete trips
            var unfinished = NewTrip(null, 7.5m);
            unfinished.TripTrackingMethod = TripModel.TrackingMethod.GPS;
            // With its end location cleared, the trip remains incomplete even after a reason is
            // given, so Save below returns to the incomplete trips list.
            unfinished.EndLocation = null;
            SaveTrip(unfinished);
            var home = OpenHome();
            // Taps the last numbered home line showing a Travelled entry, using the number before
            // its dot.
            _app.Send($"tap {home.Split('\n').Where(x => x.Contains("(Travelled")).Select(x => int.Parse(x.Substring(0, x.IndexOf('.')))).Last()}");
            _app.Tap("(Incomplete");
            // The incomplete trip is found by today's date in d MMM yyyy form and its 7.5 km
            // distance.
            _app.Tap($"({DateTime.Now:d MMM yyyy} | 7.5 km)");
            // The form is read once it shows an empty end location field.
            Type(_app.Device.WaitFor("entry 'End location': \n"), "Reason for travel", "Depot run");
            Assert.StartsWith("== Incomplete Trips ==", _app.Tap("[ Save ]"));
            Assert.Null(Trip("Depot run").EndLocation);
        }

        [Fact]
        public void SavedTrip_IsOpenedFromTheTripListAndEdited()
        {
            OpenVehicles();
            // The trip is saved through the manager, so the home is reopened afterwards to show
            // it.
            SaveTrip(NewTrip("Supplier pickup", 12.5m));
            var home = OpenHome();
            var summary = _app.Send($"tap {home.Split('\n').Where(x => x.Contains("(Travelled")).Select(x => int.Parse(x.Substring(0, x.IndexOf('.')))).Last()}");
            Assert.StartsWith("== Business trips ==", summary);

            // The trip list is grouped by month, so this month's heading is tapped to reach
            // today's trip.
            var list = _app.Tap(DateTime.Now.ToString("MMMM yyyy"));
            var form = _app.Tap("Supplier pickup");
            Assert.StartsWith("== Point to point trip ==", form);
            // The reason is edited only after the form shows the trip's 12.5 km.
            Type(_app.Device.WaitFor("12.5 km"), "Reason for travel", "Supplier delivery");
            list = _app.Tap("[ Save ]");

            Assert.Contains("Supplier delivery", list);
            // Editing changes the description of the same trip, so nothing is found under the old
            // one.
            Assert.Null(Trip("Supplier pickup"));
        }

        [Fact]
        public void PointToPointTrip_UsesTheAddressSearchAndIsKeptAsAFavourite()
        {
            OpenVehicles();
            _app.Tap("[ Record a point to point trip ]");
            // Each location is picked from the address search results once they appear.
            _app.Tap("(Start location");
            Type(_app.Device.Show(), "Search for an address", "Treasury");
            _app.Device.WaitFor("Parkes ACT");
            _app.Tap("1 Treasury Place");
            _app.Tap("(End location");
            Type(_app.Device.Show(), "Search for an address", "George");
            _app.Device.WaitFor("Sydney NSW");
            _app.Tap("100 George Street");
            var form = _app.Device.WaitFor("(End location: 100 George Street");
            form = Type(form, "Reason for travel", "Head office");
            // The favourite switch sits on the line after its label, hence the + 1.
            _app.Send($"toggle {LineOf(form, "Save as a favourite trip") + 1}");
            Assert.StartsWith(Vehicles, _app.Tap("[ Save ]"));

            var trip = Trip("Head office");
            Assert.Equal(TripModel.TrackingMethod.P2P, trip.TripTrackingMethod);
            // The distance is worked out from the two chosen addresses; only its size is checked.
            Assert.True(trip.TotalDistance > 200);
            Assert.True(trip.IsFavourite);
        }

        [Fact]
        public void FavouriteTrip_StartsANewTripAndIsUnfavourited()
        {
            OpenVehicles();
            // The favourite is saved through the manager, and the vehicles screen is reopened so
            // that the favourites list includes it.
            SaveTrip(NewTrip("Warehouse run", 40m, isFavourite: true));
            var vehicles = OpenVehicles();

            var favourites = _app.Tap("[ Trip from a favourite ]");
            Assert.Contains("Warehouse run", favourites);
            _app.Tap("Warehouse run");
            _app.Device.WaitFor("(End location: 1 Treasury Place");
            Assert.StartsWith(Vehicles, _app.Tap("[ Save ]"));
            // Starting from the favourite and saving adds a second completed trip with the same
            // description, so two are counted.
            Assert.Equal(2, _app.Device.UiThread.Invoke(() => TripManager.Instance.GetCompletedTrips(0).Count(x => x.Description == "Warehouse run")));

            _app.Tap("[ Trip from a favourite ]");
            // Toolbar item 1 on the favourites screen, followed by Remove and Delete, takes the
            // favourite off the list.
            _app.Send("toolbar 1");
            _app.Tap("[ Remove ]");
            _app.Tap("[ Delete ]");
            Assert.DoesNotContain(_app.Device.UiThread.Invoke(() => TripManager.Instance.GetFavouriteTrips().ToList()), x => x.Description == "Warehouse run");
        }

        [Fact]
        public void Logbook_IsStartedAndClosed_AndAnotherDeleted()
        {
            // The start date is 100 days back, so this logbook passes the 12-week length check
            // that the 20-day logbook below fails.
            var start = DateTime.Now.Date.AddDays(-100);
            var screen = OpenVehicles();
            // A logbook left open by an earlier run is closed and deleted first, so that Start a
            // logbook is offered.
            if (screen.Contains("[ Close the logbook ]"))
            {
                _app.Tap("[ Close the logbook ]");
                _app.Tap("[ Delete logbook ]");
                _app.Tap("[ Delete ]");
            }

            _app.Tap("[ Start a logbook ]");
            if (_app.Device.Show().Contains("[ OK ]"))
            {
                _app.Tap("[ OK ]");
            }
            // Option 1 of the logbook picker is chosen, then the date line of the returned screen
            // is set in yyyy-MM-dd form.
            screen = _app.Send($"pick {LineOf(_app.Device.Show(), "picker 'Logbook'")} 1");
            _app.Send($"date {LineOf(screen, "date:")} {start:yyyy-MM-dd}");
            Type(_app.Device.Show(), "Odometer at start", "10000");
            Type(_app.Device.Show(), "Odometer at 1 July", "9000");
            // The vehicles screen shows the start date in dd/MM/yyyy form.
            Assert.Contains($"Logbook open since {start:dd/MM/yyyy}", _app.Tap("[ Save ]"));

            _app.Tap("[ Close the logbook ]");
            Type(_app.Device.Show(), "Odometer at end", "12000");
            Assert.Contains("No open logbook", _app.Tap("[ Close logbook ]"));
            // The closed logbook is read back for the car and the current financial year, and its
            // end reading and today's close date are checked.
            var closed = _app.Device.UiThread.Invoke(() => VehicleLogbookManager.Instance.GetLatestClosedLogbookByVehicle(Vehicle.PK, DateTime.Now.FinancialYear()));
            Assert.Equal(12000m, closed.EndOdometer);
            Assert.Equal(DateTime.Now.Date, closed.LogbookFinishDate);

            // A second open logbook, only 20 days long, is saved directly, so closing it reaches
            // the too-short screen, whose Delete removes it.
            _app.Device.UiThread.Invoke(() => VehicleLogbookManager.Instance.SaveVehicleLogbook(new VehicleLogbookModel { VehicleID = Vehicle.PK, LogbookStartDate = DateTime.Now.Date.AddDays(-20), StartOdometer = 12000m }));
            OpenVehicles();
            _app.Tap("[ Close the logbook ]");
            Type(_app.Device.Show(), "Odometer at end", "12500");
            Assert.StartsWith("== Logbook too short ==", _app.Tap("[ Close logbook ]"));
            Assert.StartsWith(Vehicles, _app.Tap("[ Delete ]"));
            // After the delete, the car has no open logbook left.
            Assert.Null(_app.Device.UiThread.Invoke(() => VehicleLogbookManager.Instance.GetOpenLogbook(Vehicle.PK)));
        }
    }
}

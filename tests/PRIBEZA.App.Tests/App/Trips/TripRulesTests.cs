/*
 * Exercises the deductions managers directly, with test services and a trip database registered,
 * rather than through screens: the cents per kilometre threshold, logbook length and odometer
 * bounds, trip list subtotals, and which trips count as complete. The constructor saves one owned
 * car for each test. By default, SaveTrip stores a claimable point-to-point trip on that car, and
 * the tests vary its date, distance, claim flag, vehicle and tracking method. Bounds are read by
 * chaining GetOdometerReadings, GetNewAvailableReadings and GetReadingsMessageDetails, and
 * ValidateOdometerReading returns that same message for a reading outside them.
 */
using System;
using System.Linq;
using PRIBEZA.App.Data.Deductions;
using PRIBEZA.App.Data.Interfaces;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Services;
using PRIBEZA.App.Tests.App.Deductions;
using PRIBEZA.App.ViewModels.Deductions.Trip;
using Xunit;

namespace PRIBEZA.App.Tests.App.Trips
{
    /// <summary>
    /// The rules the trip and logbook screens rest on: the distance a car can claim by cents per
    /// kilometre, the length of a logbook and the odometer readings it may hold, and when a trip
    /// is complete.
    /// </summary>
    [Collection("Services")]
    public class TripRulesTests
    {
        private readonly VehicleModel _car;

        public TripRulesTests()
        {
            // These run for every test, since xUnit builds a new instance each time; the trip
            // database is registered after the test services.
            DeductionsTestServices.Register();
            ServiceContainer.Register<ITripDatabase, TripDatabase>();
            // The car is owned, which matters to the threshold test, where a car someone else owns
            // does not reach it.
            _car = new VehicleModel { VehicleRegistration = "CAR1", VehicleOwnership = VehicleOwnership.OwnLeaseOrHirePurchase, VehicleCapacity = VehicleCapacity.Car };
            VehicleManager.Instance.SaveVehicle(_car);
        }

        private TripModel SaveTrip(DateTime date, decimal distance, bool canClaim = true, Guid? vehicle = null, TripModel.TrackingMethod method = TripModel.TrackingMethod.P2P)
        {
            // Every trip saved here has the description Site visit, which the completeness test
            // expects among the completed trips.
            var trip = new TripModel
            {
                Date = date,
                TotalDistance = distance,
                TripTrackingMethod = method,
                StartLocation = "Home",
                EndLocation = "Site",
                Description = "Site visit",
                VehicleId = vehicle ?? _car.PK,
                CanClaimFlag = canClaim
            };
            TripManager.Instance.SaveTrip(trip);
            return trip;
        }

        [Fact]
        public void CentsPerKm_ThresholdIsPassedOnlyByAClaimableCarsClaimableDistanceOverFiveThousandKm()
        {
            // Year 2024 counts 4000 + 900 = 4900 claimable km; the unclaimable 800 km does not
            // count, and neither does the 800 km on 1 July, which falls in the next year.
            var first = SaveTrip(new DateTime(2024, 3, 1), 4000m);
            SaveTrip(new DateTime(2024, 3, 2), 900m);
            SaveTrip(new DateTime(2024, 3, 3), 800m, canClaim: false);
            SaveTrip(new DateTime(2024, 7, 1), 800m);
            var borrowed = new VehicleModel { VehicleRegistration = "CAR2", VehicleOwnership = VehicleOwnership.SomeoneElseOwnsOrLeases, VehicleCapacity = VehicleCapacity.Car };
            VehicleManager.Instance.SaveVehicle(borrowed);
            SaveTrip(new DateTime(2024, 3, 4), 6000m, vehicle: borrowed.PK);

            // 4900 + 100 = 5000 is not over the threshold, while 4900 + 100.01 = 5000.01 is.
            Assert.False(VehicleManager.Instance.HasVehicleReachedClaimableCentsPerKmThreshold(_car, 2024, 100m));
            Assert.True(VehicleManager.Instance.HasVehicleReachedClaimableCentsPerKmThreshold(_car, 2024, 100.01m));
            // Excluding the first trip's key drops its 4000 km, so 900 + 4000.01 = 4900.01 stays
            // under.
            Assert.False(VehicleManager.Instance.HasVehicleReachedClaimableCentsPerKmThreshold(_car, 2024, 4000.01m, new[] { first.PK }));
            // The borrowed car's 6000 km do not pass, because someone else owns it.
            Assert.False(VehicleManager.Instance.HasVehicleReachedClaimableCentsPerKmThreshold(borrowed, 2024, 1m));
        }

        [Fact]
        public void Logbook_RunsTwelveWeeksToAYearAndItsReadingsLieBetweenTheTripsAroundIt()
        {
            var start = new DateTime(2024, 1, 1);
            // 83 days falls short of 12 weeks (84 days) and 84 days passes; a year to the day
            // passes while one day more fails; a 30-day end date is rejected for an existing
            // logbook.
            Assert.NotEmpty(MyDeductionsValidationManager.ValidateMoreThan12Weeks(start, start.AddDays(83)));
            Assert.Empty(MyDeductionsValidationManager.ValidateMoreThan12Weeks(start, start.AddDays(84)));
            Assert.Empty(MyDeductionsValidationManager.ValidateWithinOneYear(start, start.AddYears(1), true));
            Assert.NotEmpty(MyDeductionsValidationManager.ValidateWithinOneYear(start, start.AddYears(1).AddDays(1), true));
            Assert.NotEmpty(MyDeductionsValidationManager.ValidateExistingLogbookEndDate(start, start.AddDays(30)));

            // Three odometer trips on 10, 20 and 30 March, read 1000 to 1100, 1500 to 1600 and
            // 2000 to 2100; each is saved once with its distance and again after its readings are
            // set.
            foreach (var (day, from, to) in new[] { (10, 1000m, 1100m), (20, 1500m, 1600m), (30, 2000m, 2100m) })
            {
                var trip = SaveTrip(new DateTime(2024, 3, day), to - from, method: TripModel.TrackingMethod.Odometer);
                trip.StartOdometer = from;
                trip.EndOdometer = to;
                TripManager.Instance.SaveTrip(trip);
            }

            // 15 March lies between the 10 March trip's end reading (1100) and the 20 March trip's
            // start reading (1500), which become the bounds.
            var date = new DateTime(2024, 3, 15);
            var readings = MyDeductionsValidationManager.GetNewAvailableReadings(MyDeductionsValidationManager.GetOdometerReadings(_car.PK, date, TripOdometerReadingModel.FieldType.TripField), date, true);
            var found = false;
            var message = MyDeductionsValidationManager.GetReadingsMessageDetails(readings, ref found, false);

            Assert.True(found);
            Assert.Equal("Odometer reading must be between 1100 and 1500", message);
            // 1100 passes because the bounds are inclusive; 1500.5 lies above and 1099 below, so
            // each gets the bounds message, and a non-number gets some other message.
            Assert.Empty(MyDeductionsValidationManager.ValidateOdometerReading("1100", readings, message));
            Assert.Equal(message, MyDeductionsValidationManager.ValidateOdometerReading("1500.5", readings, message));
            Assert.Equal(message, MyDeductionsValidationManager.ValidateOdometerReading("1099", readings, message));
            Assert.NotEmpty(MyDeductionsValidationManager.ValidateOdometerReading("12a", readings, message));
        }

        [Fact]
        public void OdometerReadings_AreBoundedByTheVehiclesLogbooks_AndAStartOfYearReadingAlsoByTheOtherYears()
        {
            // The logbook runs January to June 2024, read 45000 to 48250; financial years 2025 and
            // 2026 start at 50000 and 60000.
            VehicleLogbookManager.Instance.SaveVehicleLogbook(new VehicleLogbookModel { VehicleID = _car.PK, LogbookStartDate = new DateTime(2024, 1, 1), StartOdometer = 45000m, LogbookFinishDate = new DateTime(2024, 6, 1), EndOdometer = 48250m });
            FinancialYearOdometerReadingManager.Instance.SaveFinancialYearOdometerReading(new FinancialYearOdometerReadingModel { VehicleId = _car.PK, FinancialYear = 2025, StartOdometerReading = 50000m });
            FinancialYearOdometerReadingManager.Instance.SaveFinancialYearOdometerReading(new FinancialYearOdometerReadingModel { VehicleId = _car.PK, FinancialYear = 2026, StartOdometerReading = 60000m });

            // Returns the bounds message for a date and field type; found is passed by ref but is
            // not checked here.
            string Bounds(DateTime date, TripOdometerReadingModel.FieldType field)
            {
                var found = false;
                return MyDeductionsValidationManager.GetReadingsMessageDetails(MyDeductionsValidationManager.GetNewAvailableReadings(MyDeductionsValidationManager.GetOdometerReadings(_car.PK, date, field), date, true), ref found, false);
            }

            // 1 May lies within the logbook, so its readings bound the trip field; 5 December and
            // 1 July 2024 both fall in financial year 2025, whose 50000 is skipped, leaving 48250
            // below and year 2026's 60000 above.
            Assert.Equal("Odometer reading must be between 45000 and 48250", Bounds(new DateTime(2024, 5, 1), TripOdometerReadingModel.FieldType.TripField));
            // a new logbook's start reading: at least the closed logbook's close reading, up to the next year's start
            Assert.Equal("Odometer reading must be between 48250 and 60000", Bounds(new DateTime(2024, 12, 5), TripOdometerReadingModel.FieldType.FinancialYearField));
            // the year's own reading, which the field edits, does not bound it
            Assert.Equal("Odometer reading must be between 48250 and 60000", Bounds(new DateTime(2024, 7, 1), TripOdometerReadingModel.FieldType.FinancialYearField));
        }

        [Fact]
        public void TripList_GroupSubtotalsShowTheDistanceAsTheirTripsDo()
        {
            var trip = SaveTrip(new DateTime(2024, 3, 1), 267.58m);
            // The view model has no navigation, is grouped by use with the filter Work, and is
            // given the one trip; the two items returned must both show 267.58 km, with both
            // decimals kept.
            var list = new TripSummaryListViewModel(null, new GeneralSummaryListItemModel { GroupType = GeneralSummaryListItemModel.GeneralSummaryGroupType.Use, GroupFilter = "Work" }).GetListItems(new[] { trip });

            Assert.Equal(new[] { "267.58 km", "267.58 km" }, list.Select(x => x.DisplayValue));
        }

        [Fact]
        public void TripCompleteness_OfTheScreensMatchesTheListsOfCompleteAndIncompleteTrips()
        {
            // The first trip is saved as SaveTrip builds it; each of the others lacks one thing (a
            // location name, an end location, a description, a distance, an end reading or a
            // vehicle) and is saved by the loop below.
            var trips = new[]
            {
                SaveTrip(new DateTime(2024, 3, 1), 10m),
                new TripModel { Date = new DateTime(2024, 3, 2), TotalDistance = 10m, TripTrackingMethod = TripModel.TrackingMethod.P2P, StartLatitude = "-35.3", StartLongtitude = "149.13", EndLatitude = "-35.28", EndLongtitude = "149.12", Description = "Coordinates only", VehicleId = _car.PK },
                new TripModel { Date = new DateTime(2024, 3, 3), TotalDistance = 10m, TripTrackingMethod = TripModel.TrackingMethod.GPS, StartLocation = "Home", Description = "No end", VehicleId = _car.PK },
                new TripModel { Date = new DateTime(2024, 3, 4), TotalDistance = 10m, TripTrackingMethod = TripModel.TrackingMethod.P2P, StartLocation = "Home", EndLocation = "Site", Description = "  ", VehicleId = _car.PK },
                new TripModel { Date = new DateTime(2024, 3, 5), TotalDistance = 0m, TripTrackingMethod = TripModel.TrackingMethod.P2P, StartLocation = "Home", EndLocation = "Site", Description = "No distance", VehicleId = _car.PK },
                new TripModel { Date = new DateTime(2024, 3, 6), TotalDistance = 10m, TripTrackingMethod = TripModel.TrackingMethod.Odometer, StartOdometer = 100m, Description = "No end reading", VehicleId = _car.PK },
                new TripModel { Date = new DateTime(2024, 3, 7), TotalDistance = 10m, TripTrackingMethod = TripModel.TrackingMethod.P2P, StartLocation = "Home", EndLocation = "Site", Description = "No vehicle", VehicleId = Guid.Empty },
            };
            foreach (var trip in trips.Skip(1))
            {
                TripManager.Instance.SaveTrip(trip);
            }

            var incomplete = TripManager.Instance.GetIncompleteTrips(2024).Select(x => x.Description).OrderBy(x => x);

            // The 2024 incomplete list must hold exactly the trips that IsIncomplete flags, and
            // the completed list must hold just the two named, so coordinates alone count as
            // complete.
            Assert.Equal(trips.Where(x => x.IsIncomplete()).Select(x => x.Description).OrderBy(x => x), incomplete);
            Assert.Equal(new[] { "Coordinates only", "Site visit" }, TripManager.Instance.GetCompletedTrips(2024).Select(x => x.Description).OrderBy(x => x));
        }
    }
}

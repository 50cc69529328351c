/*
 * Tests TripDatabase queries against new empty databases: the constructor registers them and
 * inserts two vehicles, and each test adds trips through AddTrip and checks counts, sums and
 * filters. A trip is made incomplete by a blank or null description, an empty vehicle id or a
 * missing distance, and kept out of claims by a private type, a borrowed vehicle or a false claim
 * flag. As the assertions show, financial year 2024 runs from 1 July 2023 to 30 June 2024.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Data;
using PRIBEZA.App.Data.Deductions;
using PRIBEZA.App.Data.Interfaces;
using PRIBEZA.App.Models.Deductions;
using Xunit;

namespace PRIBEZA.App.Tests.App.Data
{
    /// <summary>
    /// Tests in one xUnit collection do not run in parallel, and TestSQLite.Register swaps the
    /// database connections that DbAccessor holds statically.
    /// </summary>
    [Collection("Database")]
    public class TripDatabaseTests
    {
        private readonly TripDatabase _trips;
        private readonly Guid _car;
        private readonly Guid _borrowedCar;

        public TripDatabaseTests()
        {
            // xUnit builds a new instance for each test, so each test sees only its own trips and
            // these two vehicles.
            TestSQLite.Register();
            _trips = new TripDatabase();
            var vehicles = new VehicleDatabase();
            // _car is owned and _borrowedCar is not; the upload and deductible distance tests rely
            // on the difference.
            _car = vehicles.InsertOrUpdate(new VehicleModel { VehicleRegistration = "CAR1", VehicleOwnership = VehicleOwnership.OwnLeaseOrHirePurchase, VehicleCapacity = VehicleCapacity.Car });
            _borrowedCar = vehicles.InsertOrUpdate(new VehicleModel { VehicleRegistration = "CAR2", VehicleOwnership = VehicleOwnership.SomeoneElseOwnsOrLeases, VehicleCapacity = VehicleCapacity.Car });
        }

        /// <summary>
        /// With its defaults the trip is complete and claimable: a work trip on _car with a
        /// description and a distance. Each test changes one argument to break a single rule.
        /// </summary>
        private Guid AddTrip(DateTime date, decimal distance, TripModel.TripUseType type = TripModel.TripUseType.Work, string description = "Client visit", Guid? vehicle = null, bool canClaim = true)
        {
            return _trips.InsertOrUpdate(new TripModel
            {
                Date = date,
                TotalDistance = distance,
                TripType = type,
                TripTrackingMethod = TripModel.TrackingMethod.P2P,
                StartLocation = "Home",
                EndLocation = "Office",
                Description = description,
                VehicleId = vehicle ?? _car,
                CanClaimFlag = canClaim
            });
        }

        [Fact]
        public void FinancialYearAndCompletionFiltersSplitTheTrips()
        {
            AddTrip(new DateTime(2023, 7, 1), 10);
            // 11 pm on 30 June still falls in 2024, and 1 July 2024 falls in 2025, which leaves
            // five of the six trips in 2024.
            AddTrip(new DateTime(2024, 6, 30, 23, 0, 0), 20);
            AddTrip(new DateTime(2024, 7, 1), 30);
            AddTrip(new DateTime(2023, 9, 1), 40, description: " ");
            AddTrip(new DateTime(2023, 9, 2), 50, vehicle: Guid.Empty);
            // This trip is counted as incomplete, so 2024 holds the 10 and 20 trips as complete
            // and the 40, 50 and 5 trips as incomplete.
            _trips.InsertOrUpdate(new TripModel { Date = new DateTime(2023, 9, 3), TotalDistance = 5, Description = "Odometer", VehicleId = _car, StartOdometer = 100 });

            Assert.Equal(5, _trips.CountTrips(2024));
            Assert.Equal(2, _trips.CountTrips(2024, CompletionInclusion.Complete));
            Assert.Equal(3, _trips.CountTrips(2024, CompletionInclusion.Incomplete));
            // A year of 0 counts the trips of every year.
            Assert.Equal(6, _trips.CountTrips(0));
            Assert.Equal(new[] { 5m, 40m, 50m }, _trips.GetTrips(2024, CompletionInclusion.Incomplete).Select(x => x.TotalDistance).OrderBy(x => x));
            // The years come back latest first.
            Assert.Equal(new[] { 2025, 2024 }, _trips.GetFinancialYears(false));
            Assert.Equal(2025, _trips.GetLastFinancialYear());
        }

        [Fact]
        public void DistancesAreSummedByCompletePrivateAndIncomplete()
        {
            AddTrip(new DateTime(2023, 8, 1), 12.5m);
            AddTrip(new DateTime(2023, 8, 2), 7.5m);
            AddTrip(new DateTime(2023, 8, 3), 4m, TripModel.TripUseType.Private);
            AddTrip(new DateTime(2023, 8, 4), 3m, description: "");
            AddTrip(new DateTime(2023, 8, 5), 100m, TripModel.TripUseType.SoleTrader);
            // a trip kept with no total distance is incomplete, and the latest incomplete one
            var noDistance = AddTrip(new DateTime(2023, 8, 6), 0m);
            // AddTrip cannot pass a null distance, so raw SQL writes one, with a CreatedDate of
            // now that makes this the newest trip created.
            DbAccessor.GetUserDatabaseConnection().Execute("UPDATE TripModel SET TotalDistance = NULL, CreatedDate = ? WHERE _id = ?", DateTime.Now.Ticks, noDistance.ToString());

            var results = _trips.GetDistancesByCompleteAndPrivate(2024, new List<TripModel.TripUseType> { TripModel.TripUseType.Work, TripModel.TripUseType.Private }).ToList();

            // The work trips give 12.5 + 7.5 = 20. The SoleTrader trip is left out because its
            // type is not in the list.
            Assert.Equal(20m, results.Single(x => x.Value == "Complete").Value2);
            Assert.Equal(2, results.Single(x => x.Value == "Complete").Value3);
            Assert.Equal(4m, results.Single(x => x.Value == "Private").Value2);
            // The incomplete trips are the one with an empty description and the one with no
            // distance.
            Assert.Equal(2, results.Single(x => x.Value == "Incomplete").Value3);
            Assert.Equal(noDistance, _trips.GetLatestIncompleteTrip(2024).PK);
        }

        [Fact]
        public void DeductibleDistanceCountsClaimableTripsOfTheVehicleLeavingOutExcludedOnes()
        {
            var first = AddTrip(new DateTime(2023, 8, 1), 100m);
            AddTrip(new DateTime(2023, 8, 2), 50m);
            AddTrip(new DateTime(2023, 8, 3), 25m, canClaim: false);
            AddTrip(new DateTime(2023, 8, 4), 10m, vehicle: _borrowedCar);

            // 100 + 50 = 150. The unclaimable 25 and the borrowed car's 10 are left out.
            Assert.Equal(150m, _trips.SumDeductibleTripsDistanceForVehicle(_car, 2024));
            Assert.Equal(50m, _trips.SumDeductibleTripsDistanceForVehicle(_car, 2024, tripsToExclude: new[] { first }));
        }

        [Fact]
        public void UploadTakesCompleteClaimableNonPrivateTripsInOwnedCars()
        {
            var uploaded = AddTrip(new DateTime(2023, 8, 1), 10m);
            AddTrip(new DateTime(2023, 8, 2), 10m, TripModel.TripUseType.Private);
            AddTrip(new DateTime(2023, 8, 3), 10m, vehicle: _borrowedCar);
            AddTrip(new DateTime(2023, 8, 4), 10m, canClaim: false);
            AddTrip(new DateTime(2023, 8, 5), 10m, description: null);

            // Each trip but the first breaks exactly one upload rule, in this order: private,
            // borrowed car, not claimable, no description.
            Assert.Equal(new[] { uploaded }, _trips.GetValidTripsForUploadByFinancialYear(2024).Select(x => x.PK));
        }

        [Fact]
        public void TripsForMonthAreTripsOfThatMonthWithTheCompletionAskedFor()
        {
            var complete = AddTrip(new DateTime(2023, 8, 1), 10m);
            AddTrip(new DateTime(2023, 8, 31), 10m, description: "");
            AddTrip(new DateTime(2023, 9, 1), 10m);

            var trips = _trips.GetTripsForMonth(new DateTime(2023, 8, 1), CompletionInclusion.Complete).ToList();

            Assert.Equal(new[] { complete }, trips.Select(x => x.PK));
            // Without a completion filter, both August trips come back and the September trip
            // still does not.
            Assert.Equal(2, _trips.GetTripsForMonth(new DateTime(2023, 8, 1)).Count());
        }

        [Fact]
        public void LowestReadingIncludesFinancialYearEndReadingsDatedThirtiethOfJune()
        {
            new FinancialYearOdometerReadingDatabase().InsertOrUpdate(new FinancialYearOdometerReadingModel { FinancialYear = 2024, VehicleId = _car, EndOdometerReading = 500 });
            _trips.InsertOrUpdate(new TripModel { Date = new DateTime(2024, 8, 1), VehicleId = _car, StartOdometer = 900, EndOdometer = 950 });

            var lowest = _trips.GetLowestOrHighestOdometerReading(_car).Single();

            Assert.Equal(500m, lowest.StartReading);
            // The year-end reading of 500 is dated at the last second of 30 June 2024. It is lower
            // than the trip's 900, so it is the lowest reading.
            Assert.Equal(new DateTime(2024, 6, 30, 23, 59, 59), lowest.TripDate);
        }
    }
}

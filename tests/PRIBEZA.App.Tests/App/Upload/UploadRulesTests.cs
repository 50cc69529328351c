/*
 * Checks the upload against records saved directly into the running app through the managers, with
 * each call run on the UI thread by Run. One test builds a request for the current financial year
 * and marks that year uploaded, then checks which trips and expenses were included and locked. Two
 * others read the self-education review list for a given year. Each test deletes its records, and
 * any vehicle or logbook it saved, in a finally block so that later tests on the shared fixture
 * start without them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Managers.Deductions.Upload;
using PRIBEZA.App.Managers.ExportMethods;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Models.Deductions.Upload;
using PRIBEZA.App.Tests.App.Start;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.UploadFlow;
using Xunit;

namespace PRIBEZA.App.Tests.App.Upload
{
    /// <summary>
    /// The rules the upload rests on, over the running app's records: what the request holds, and
    /// which records an upload locks.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class UploadRulesTests
    {
        private readonly AppFixture _app;

        public UploadRulesTests(AppFixture app)
        {
            _app = app;
        }

        /// <summary>
        /// Runs the work on the app's UI thread and returns its result; callers with nothing to
        /// return give back true to fit Func&lt;T&gt;.
        /// </summary>
        private T Run<T>(Func<T> work) => _app.Device.UiThread.Invoke(work);

        /// <summary>
        /// Builds an unsaved 25 km point-to-point work trip on the vehicle; the test gives one of
        /// these an empty description to leave it incomplete.
        /// </summary>
        private static TripModel Trip(VehicleModel vehicle, DateTime date, string description) => new TripModel
        {
            Date = date,
            TripType = TripModel.TripUseType.Work,
            TripTrackingMethod = TripModel.TrackingMethod.P2P,
            ClientType = ClientType.Employee,
            VehicleId = vehicle.PK,
            StartLocation = "Depot",
            EndLocation = "Site",
            TotalDistance = 25m,
            Description = description
        };

        [Fact]
        public void TheYearsCompleteRecords_AreInTheRequest_AndLockedOnceUploaded()
        {
            var year = DateTime.Today.FinancialYear();
            var thisYear = DateTime.Today;
            // The previous year is represented by its last day, taken from the end-of-year date of
            // year - 1.
            var lastYear = (year - 1).GetEndOfFinancialYearDateTime().Date;
            var vehicle = new VehicleModel { VehicleRegistration = "UPL001", VehicleOwnership = VehicleOwnership.OwnLeaseOrHirePurchase, VehicleCapacity = VehicleCapacity.Car, VehicleAddedDate = lastYear };
            Run(() => VehicleManager.Instance.SaveVehicle(vehicle));
            var trip = Trip(vehicle, thisYear, "Site visit");
            var incompleteTrip = Trip(vehicle, thisYear, "");
            var oldTrip = Trip(vehicle, lastYear, "Last year's visit");
            var expense = new GeneralExpenseModel { Date = thisYear, Type = DeductionType.WorkRelatedUniform, ClientType = ClientType.Employee, Cost = 40m, ClaimAmount = 40m, Description = "Hi-vis vest" };
            var oldExpense = new GeneralExpenseModel { Date = lastYear, Type = DeductionType.WorkRelatedUniform, ClientType = ClientType.Employee, Cost = 30m, ClaimAmount = 30m, Description = "Last year's vest" };
            Run(() =>
            {
                new[] { trip, incompleteTrip, oldTrip }.ToList().ForEach(x => TripManager.Instance.SaveTrip(x));
                new[] { expense, oldExpense }.ToList().ForEach(x => GeneralExpenseManager.Instance.SaveExpense(x));
                return true;
            });
            try
            {
                // The request starts at the year's start date, carries this year's expense with
                // its type name as the code, and leaves out last year's expense.
                var request = Run(() => DeductionUploadManager.CreateRequest(new DeductionsUploadModel { FinancialYear = year }));
                Assert.Equal(year.GetStartOfFinancialYearDateTime(), request.PeriodBeginDate);
                Assert.Contains(request.Expenses, x => x.ExpenseDescription == "Hi-vis vest" && x.ClaimedAmount == 40m && x.ExpenseTypeCode == "WorkRelatedUniform");
                Assert.DoesNotContain(request.Expenses, x => x.ExpenseDescription == "Last year's vest");
                // The vehicle must have exactly one logbook flagged cents per kilometre, and under
                // it only the complete trip from this year, at 25 km.
                var trips = request.Vehicles.Single(x => x.VehicleRegistrationNumber == "UPL001").LogBooks.Single(x => x.CentsPerKilometreIndicator).Trips;
                Assert.Equal(new[] { "Site visit" }, trips.Select(x => x.TripDescription));
                Assert.Equal(25m, trips[0].DistanceInKilometresNumber);

                // once the year is uploaded, its complete records are locked; the rest are not
                Assert.True(Run(() => new ExportMethodManager().SetFinancialYearAsUploaded(year)).Result);
                // Checked record by record: the complete trip is locked, the blank-description
                // trip and last year's trip are not, and only this year's expense gets an upload
                // record.
                Assert.True(Run(() => DeductionsUploadUtilities.IsTripLocked(trip.PK)));
                Assert.False(Run(() => DeductionsUploadUtilities.IsTripLocked(incompleteTrip.PK)));
                Assert.False(Run(() => DeductionsUploadUtilities.IsTripLocked(oldTrip.PK)));
                Assert.NotNull(Run(() => DeductionsUploadRecordManager.Instance.RetrieveUploadRecordForExpense(expense.PK)));
                Assert.Null(Run(() => DeductionsUploadRecordManager.Instance.RetrieveUploadRecordForExpense(oldExpense.PK)));
            }
            finally
            {
                Run(() =>
                {
                    // Upload records go first, then the trips and expenses, and the vehicle row is
                    // deleted directly from the user database.
                    DeductionsUploadRecordManager.Instance.DeleteUploadRecords();
                    new[] { trip, incompleteTrip, oldTrip }.ToList().ForEach(x => TripManager.Instance.DeleteTrip(x));
                    new[] { expense, oldExpense }.ToList().ForEach(x => GeneralExpenseManager.Instance.DeleteExpense(x));
                    return PRIBEZA.App.Data.DbAccessor.GetUserDatabaseConnection().Delete(vehicle);
                });
            }
        }

        /// <summary>
        /// The self-education review of the year, as its list shows it.
        /// </summary>
        private List<ListItemTemplateModel> SelfEducationReview(int year) => Run(() =>
        {
            // The view model gets a navigation callback that returns null and the year;
            // InitialiseData fills ListItems, which are copied out while still on the UI thread.
            var review = new UploadSelfEducationExpenseItemsViewModel(() => null, new DeductionsUploadModel { FinancialYear = year });
            review.InitialiseData();
            return review.ListItems.ToList();
        });

        /// <summary>
        /// Dated the last day of the given financial year so that it counts in that year; the
        /// subtype's name becomes its description.
        /// </summary>
        private static GeneralExpenseModel SelfEducationExpense(int year, DeductionType type, DeductionSubType subType, decimal amount, Guid? vehicleId = null) => new GeneralExpenseModel
        {
            Date = year.GetEndOfFinancialYearDateTime().Date, Type = type, SubType = subType, ClientType = ClientType.Employee, Cost = amount, ClaimAmount = amount, Description = subType.ToString(), VehicleId = vehicleId
        };

        [Fact]
        public void SelfEducationReview_TakesOffTheFirst250BeforeFY2022_LessTheNonDeductibleExpenses()
        {
            // Each of 2021 and 2022 gets 400 of general self-education costs and 100 of
            // non-deductible ones.
            var expenses = new[] { 2021, 2022 }.SelectMany(year => new[]
            {
                SelfEducationExpense(year, DeductionType.WorkRelatedSelfEducation, DeductionSubType.GeneralExcludingCarExpenses, 400m),
                SelfEducationExpense(year, DeductionType.WorkRelatedSelfEducation, DeductionSubType.NonDeductibleExpenses, 100m)
            }).ToList();
            Run(() => { expenses.ForEach(x => GeneralExpenseManager.Instance.SaveExpense(x)); return true; });
            // For 2021 the sum is 400 - (250 - 100) = 250.
            try
            {
                // $400 less what the $100 of non-deductible expenses leaves of the first $250
                Assert.Equal(250m.FormatCurrencyRemoveCent(), SelfEducationReview(2021)[0].DisplayValue);
                // In 2022 the 250 is no longer taken off, so the full 400 of general expenses
                // shows.
                Assert.Equal(400m.FormatCurrencyRemoveCent(), SelfEducationReview(2022)[0].DisplayValue);
            }
            finally
            {
                Run(() => { expenses.ForEach(x => GeneralExpenseManager.Instance.DeleteExpense(x)); return true; });
            }
        }

        [Fact]
        public void SelfEducationReview_ClaimsAVehicleByTheHigherMethod()
        {
            const int year = 2024;
            var start = year.GetStartOfFinancialYearDateTime();
            var vehicle = new VehicleModel { VehicleRegistration = "SED001", VehicleOwnership = VehicleOwnership.OwnLeaseOrHirePurchase, VehicleCapacity = VehicleCapacity.Car, VehicleAddedDate = start };
            // The logbook covers 90 days from the start of financial year 2024 with 2000 km driven
            // and a self-education share of 50; the 100 km trip is a claimable self-education
            // trip.
            var logbook = new VehicleLogbookModel { LogbookStartDate = start, LogbookFinishDate = start.AddDays(90), LogbookRecordType = VehicleLogbookModel.LogbookType.WithFinancialYear, StartOdometer = 1000, EndOdometer = 3000, SelfEducationPercentage = 50, SelfEducationTripsFlag = true };
            var trip = new TripModel { Date = start.AddDays(10), TripType = TripModel.TripUseType.SelfEducation, TripTrackingMethod = TripModel.TrackingMethod.P2P, ClientType = ClientType.Employee, StartLocation = "Home", EndLocation = "College", TotalDistance = 100m, CanClaimFlag = true, Description = "To college" };
            Run(() =>
            {
                VehicleManager.Instance.SaveVehicle(vehicle);
                // The logbook and the trip take the vehicle's key only after the vehicle has been
                // saved.
                logbook.VehicleID = trip.VehicleId = vehicle.PK;
                // The logbook is written through its database class rather than through a manager.
                new PRIBEZA.App.Data.Deductions.VehicleLogbookDatabase().InsertOrUpdate(logbook);
                return TripManager.Instance.SaveTrip(trip);
            });
            var fuel = SelfEducationExpense(year, DeductionType.CarExpensesWorkSelfEd, DeductionSubType.FuelOil, 1000m, vehicle.PK);
            try
            {
                // the logbook's half of $1,000 beats 100 km at the year's rate
                Run(() => { GeneralExpenseManager.Instance.SaveExpense(fuel); return true; });
                var review = SelfEducationReview(year);
                // The vehicle's row is found by taking its registration as the title, and an alert
                // item names the logbook method.
                Assert.Equal(500m.FormatCurrency(), review.Single(x => x.Title == "SED001").DisplayValue);
                Assert.Contains(review, x => x is ListItemAlertModel && x.Description.Contains("The logbook method"));

                // with no expenses, the trips are claimed by the kilometre
                Run(() => { GeneralExpenseManager.Instance.DeleteExpense(fuel); return true; });
                // Without expenses, the row must equal 100 km times the year's cents-per-km rate
                // from CarExpenseRateManager.
                Assert.Equal((100m * CarExpenseRateManager.GetCentsPerKM(year)).FormatCurrency(), SelfEducationReview(year).Single(x => x.Title == "SED001").DisplayValue);
            }
            finally
            {
                Run(() =>
                {
                    // The fuel expense is deleted here as well, because an assertion may fail
                    // before the deletion inside the try.
                    GeneralExpenseManager.Instance.DeleteExpense(fuel);
                    TripManager.Instance.DeleteTrip(trip);
                    PRIBEZA.App.Data.DbAccessor.GetUserDatabaseConnection().Delete(logbook);
                    return PRIBEZA.App.Data.DbAccessor.GetUserDatabaseConnection().Delete(vehicle);
                });
            }
        }
    }
}

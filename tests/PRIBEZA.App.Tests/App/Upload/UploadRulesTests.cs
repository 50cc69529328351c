using System;
using System.Linq;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Managers.Deductions.Upload;
using PRIBEZA.App.Managers.ExportMethods;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Models.Deductions.Upload;
using PRIBEZA.App.Tests.App.Start;
using PRIBEZA.App.Utilities;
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

        private T Run<T>(Func<T> work) => _app.Device.UiThread.Invoke(work);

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
                var request = Run(() => DeductionUploadManager.CreateRequest(new DeductionsUploadModel { FinancialYear = year }));
                Assert.Equal(year.GetStartOfFinancialYearDateTime(), request.PeriodBeginDate);
                Assert.Contains(request.Expenses, x => x.ExpenseDescription == "Hi-vis vest" && x.ClaimedAmount == 40m && x.ExpenseTypeCode == "WorkRelatedUniform");
                Assert.DoesNotContain(request.Expenses, x => x.ExpenseDescription == "Last year's vest");
                var trips = request.Vehicles.Single(x => x.VehicleRegistrationNumber == "UPL001").LogBooks.Single(x => x.CentsPerKilometreIndicator).Trips;
                Assert.Equal(new[] { "Site visit" }, trips.Select(x => x.TripDescription));
                Assert.Equal(25m, trips[0].DistanceInKilometresNumber);

                // once the year is uploaded, its complete records are locked; the rest are not
                Assert.True(Run(() => new ExportMethodManager().SetFinancialYearAsUploaded(year)).Result);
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
                    DeductionsUploadRecordManager.Instance.DeleteUploadRecords();
                    new[] { trip, incompleteTrip, oldTrip }.ToList().ForEach(x => TripManager.Instance.DeleteTrip(x));
                    new[] { expense, oldExpense }.ToList().ForEach(x => GeneralExpenseManager.Instance.DeleteExpense(x));
                    return PRIBEZA.App.Data.DbAccessor.GetUserDatabaseConnection().Delete(vehicle);
                });
            }
        }
    }
}

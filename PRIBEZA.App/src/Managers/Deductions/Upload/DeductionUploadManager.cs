/*
 * Builds one request from a financial year's complete expenses, trips and income, and sends it to
 * the deductions service either as an eligibility check or as the real upload. StartUpload and
 * UploadAndShowResult each start the call, show a loading overlay until it ends, store the result
 * on the shared DeductionsUploadModel and push the matching result page. CreateRequest reads the
 * vehicle, logbook, trip, expense and income managers, and FilterValidTripsForUpload decides which
 * trips it includes. Send turns any reply, or any exception, into an UploadResultDetails, so
 * callers never see a thrown error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PRIBEZA.App.Common;
using PRIBEZA.App.Data.Interfaces;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers.ExportMethods;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Models.Deductions.Upload;
using PRIBEZA.App.Models.Services;
using PRIBEZA.App.ServiceClient.Interfaces;
using PRIBEZA.App.Services;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views.Deductions.UploadFlow;
using VehicleModel = PRIBEZA.App.Models.Deductions.VehicleModel;

namespace PRIBEZA.App.Managers.Deductions.Upload
{
    /// <summary>
    /// Sends a financial year's records to the tax office: the eligibility check, the upload, and
    /// the request both send, built from the year's complete records.
    /// </summary>
    public static class DeductionUploadManager
    {
        /// <summary>
        /// Starts the upload of the year: runs the eligibility check and shows its result.
        /// </summary>
        public static async Task StartUpload(int financialYear)
        {
            var modelData = new DeductionsUploadModel { FinancialYear = financialYear };
            // The task is started before the overlay so the overlay can wait on the same call;
            // awaiting it again below only reads the finished result.
            var check = CheckEligibility(modelData);
            await ServiceUtilities.Dialog.ShowLoadingOverlay(check, "Checking your eligibility");
            modelData.EligibilityResultDetails = await check;
            await AppNavigation.PushPage(new EligibilityResultView(modelData));
        }

        /// <summary>
        /// Uploads the year's records and shows the result.
        /// </summary>
        public static async Task UploadAndShowResult(DeductionsUploadModel modelData)
        {
            var upload = Upload(modelData);
            await ServiceUtilities.Dialog.ShowLoadingOverlay(upload, "Uploading your records");
            modelData.UploadResultDetails = await upload;
            await AppNavigation.PushPage(new UploadResultView(modelData));
        }

        /// <summary>
        /// Asks the tax office whether the year's records can be uploaded.
        /// </summary>
        public static Task<UploadResultDetails> CheckEligibility(DeductionsUploadModel modelData) =>
            Send(client => client.PostToValidationResults(CreateRequest(modelData), false));

        /// <summary>
        /// Uploads the year's records; once they are taken, the records uploaded are marked so and
        /// the summary report is kept.
        /// </summary>
        public static async Task<UploadResultDetails> Upload(DeductionsUploadModel modelData)
        {
            // The request is kept in a variable so the report saved after a successful upload
            // lists exactly what was sent.
            var request = CreateRequest(modelData);
            var result = await Send(client => client.PostToDeductionsUpload(request));
            // The year is marked uploaded and the report saved only when the service accepted the
            // request; a refusal or a failed connection changes nothing locally.
            if (result.ResultType == MDUploadResultDisplayType.Sucessful)
            {
                await new ExportMethodManager().SetFinancialYearAsUploaded(modelData.FinancialYear);
                SaveReportManager.Instance.SaveReport(modelData.FinancialYear, request);
            }

            return result;
        }

        /// <summary>
        /// The request of the year: its complete expenses that are not wholly private, its complete
        /// trips under their vehicles and logbooks (trips outside a logbook under a cents per
        /// kilometre entry), and, for years that keep business records, its complete income.
        /// </summary>
        public static AddDeductionsRequestModel CreateRequest(DeductionsUploadModel modelData)
        {
            var financialYear = modelData.FinancialYear;
            // Vehicles are keyed by PK so expenses and trips can find their registration by id;
            // this throws if two vehicles share a PK.
            var vehicles = VehicleManager.Instance.GetAllVehicles().ToDictionary(x => x.PK);
            var request = new AddDeductionsRequestModel { PeriodBeginDate = financialYear.GetStartOfFinancialYearDateTime() };

            // Cost falls back to 0 when missing, and the registration number is null when the
            // expense has no vehicle id or its vehicle is no longer in the list.
            request.Expenses.AddRange(GeneralExpenseManager.Instance.GetCompleteExpensesThatAreNotCompletelyPrivate(financialYear).Select(x => new AddDeductionsRequestModel.ExpenseModel
            {
                RecordedDate = x.Date,
                ExpenseTypeCode = x.Type.ToString(),
                ExpenseSubTypeCode = x.SubType.ToString(),
                ExpenseDescription = x.Description,
                ExpenseTotalAmount = x.Cost ?? 0,
                ClaimedAmount = x.GstAdjustedClaimAmount(modelData.RegisteredForGst, modelData.RegisteredForGstWholeYear, modelData.GSTRegisteredDates),
                ClaimablePercentage = x.ClaimablePercentage,
                GSTAmount = x.GstAmount,
                SoleTraderRecordIndicator = x.ClientType == ClientType.SoleTrader,
                GSTRegisteredIndicator = modelData.RegisteredForGst,
                VehicleRegistrationNumber = x.VehicleId.HasValue && vehicles.TryGetValue(x.VehicleId.Value, out var vehicle) ? vehicle.VehicleRegistration : null
            }));

            // Only closed logbooks of the year are loaded, so a trip in an open logbook finds no
            // match below and is sent as cents per kilometre.
            var logbooks = VehicleLogbookManager.Instance.GetClosedLogbooks(financialYear).ToList();
            // VehicleId.Value is safe here because FilterValidTripsForUpload drops trips without a
            // vehicle id.
            foreach (var vehicleTrips in FilterValidTripsForUpload(TripManager.Instance.GetCompletedTrips(financialYear)).GroupBy(x => x.VehicleId.Value))
            {
                // Every key comes from trips whose vehicle id was found among GetAllVehicles, so
                // this lookup finds the vehicle.
                var vehicle = vehicles[vehicleTrips.Key];
                var vehicleRequest = new AddDeductionsRequestModel.VehicleModel
                {
                    VehicleRegistrationNumber = vehicle.VehicleRegistration,
                    VehicleOwnershipTypeCode = vehicle.VehicleOwnership.ToString(),
                    VehicleTypeCode = vehicle.VehicleCapacity.ToString(),
                    PurchaseDate = vehicle.VehiclePurchaseDate,
                    PurchaseOdometerKilometreNumber = vehicle.VehiclePurchaseOdometer,
                    CreatedOn = vehicle.VehicleAddedDate
                };
                // Trips are grouped by the closed logbook whose PK matches their VehicleLogbookId,
                // and any trip without a match goes under a null key. For example, trips A and B
                // in logbook L1 and trip C with no logbook give two entries: L1 with A and B, and
                // a null entry with C.
                foreach (var logbookTrips in vehicleTrips.GroupBy(x => logbooks.FirstOrDefault(l => l.PK == x.VehicleLogbookId)))
                {
                    var logbook = logbookTrips.Key;
                    // A null logbook becomes the cents-per-kilometre entry, with default dates and
                    // null odometer readings and percentages.
                    vehicleRequest.LogBooks.Add(new AddDeductionsRequestModel.VehicleModel.LogBookModel
                    {
                        CentsPerKilometreIndicator = logbook == null,
                        LogbookStartDate = logbook?.LogbookStartDate ?? default,
                        LogbookEndDate = logbook?.LogbookFinishDate ?? default,
                        StartOdometerKilometreNumber = logbook?.StartOdometer,
                        EndOdometerKilometreNumber = logbook?.EndOdometer,
                        BusinessUsePercentage = logbook?.WorkUsePercentage,
                        SelfEducationUsePercentage = logbook?.SelfEducationPercentage,
                        SoleTraderUsePercentage = logbook?.BusinessPercentage,
                        Trips = logbookTrips.Select(CreateTrip).ToList()
                    });
                }

                request.Vehicles.Add(vehicleRequest);
            }

            // Income is sent only for years that DeductionYearsManager allows business records
            // for; other years send an empty Payments list.
            if (DeductionYearsManager.ValidYearForBusinessRecords(financialYear))
            {
                // A null RegisteredForGst counts as not registered here, and a missing amount or
                // GST amount is sent as 0.
                request.Payments.AddRange(GeneralIncomeManager.Instance.GetCompleteIncome(financialYear).Select(x => new AddDeductionsRequestModel.PaymentModel
                {
                    PaymentDate = x.TransactionDate,
                    PaymentAmount = x.Amount ?? 0,
                    PaymentDescription = x.Description,
                    PaymentMethodCode = x.PaymentMethod.ToString(),
                    GSTRegisteredIndicator = modelData.RegisteredForGst == true,
                    GSTAmount = x.GstAmount ?? 0
                }));
            }

            return request;
        }

        /// <summary>
        /// The trips that can be uploaded: those of a vehicle still kept.
        /// </summary>
        public static IEnumerable<TripModel> FilterValidTripsForUpload(IEnumerable<TripModel> trips)
        {
            // The set holds the PKs of all vehicles still kept, so membership checks do not depend
            // on how many vehicles there are.
            var vehicles = new HashSet<Guid>(VehicleManager.Instance.GetAllVehicles().Select(x => x.PK));
            // A trip is dropped if it has no vehicle id or if its vehicle was deleted; the result
            // is lazy and is filtered again each time it is enumerated.
            return trips.Where(x => x.VehicleId.HasValue && vehicles.Contains(x.VehicleId.Value));
        }

        /// <summary>
        /// True when the year has work-related self-education records to review: expenses, claimable
        /// trips in the user's own cars, or, before FY2022, non-deductible trips.
        /// </summary>
        public static bool HasValidWorkRelatedSelfEducationExpensesScreenItems(int financialYear) =>
            GeneralExpenseManager.Instance.GetCompleteExpensesOfTypeThatAreNotCompletelyPrivate(financialYear, new List<DeductionType> { DeductionType.WorkRelatedSelfEducation }).Any() ||
            FilterValidTripsForUpload(TripManager.Instance.GetCompletedTripsForUseAndVehicleType(financialYear, TripModel.TripUseType.SelfEducation, VehicleInclusion.CarsIOwnLeaseOrHirePurchase).Where(x => x.CanClaimFlag)).Any() ||
            (DeductionYearsManager.IsGreaterThan(FinancialYear.FY2022, financialYear) && TripManager.Instance.GetNonDeductibleTrips(financialYear).Any());

        /// <summary>
        /// Each trip field is copied one to one; the enum values are sent as their member names
        /// through ToString.
        /// </summary>
        private static AddDeductionsRequestModel.VehicleModel.LogBookModel.TripModel CreateTrip(TripModel trip) => new AddDeductionsRequestModel.VehicleModel.LogBookModel.TripModel
        {
            TripUseTypeCode = trip.TripType.ToString(),
            TripDescription = trip.Description,
            TripDate = trip.Date,
            StartLocationDescription = trip.StartLocation,
            EndLocationDescription = trip.EndLocation,
            StartOdometerKilometreNumber = trip.StartOdometer,
            EndOdometerKilometreNumber = trip.EndOdometer,
            DistanceTrackingMethodCode = trip.TripTrackingMethod.ToString(),
            DistanceInKilometresNumber = trip.TotalDistance,
            CalculatedDistanceKilometreNumber = trip.CalculatedDistance,
            ManualEntryIndicator = trip.IsManualProcess,
            ManualEnteredDistanceKilometreNumber = trip.ManualDistance,
            ReturnTripIndicator = trip.ReturnTripFlag,
            MultiTripCount = trip.MultiTripCounter,
            ClaimableTripIndicator = trip.CanClaimFlag,
            SoleTraderRecordIndicator = trip.ClientType == ClientType.SoleTrader
        };

        /// <summary>
        /// Makes the call and reads the tax office's answer: taken, refused with its messages, or
        /// not reached.
        /// </summary>
        private static async Task<UploadResultDetails> Send(Func<IDeductionsServiceClient, Task<HttpResponseMessage>> call)
        {
            try
            {
                // The service client is resolved anew for each call, and any failure here,
                // including a resolve failure, is caught below.
                var response = await call(ServiceContainer.Resolve<IDeductionsServiceClient>());
                // The body is read even for error statuses so the service's messages can be shown;
                // a body that is not valid JSON throws and ends as UnableToConnect.
                var body = JsonConvert.DeserializeObject<ResponseModel<object>>(await response.Content.ReadAsStringAsync());
                // The HTTP status alone decides between Sucessful and UnableToUpload; a null body
                // or null ProcessMessages gives an empty message list.
                return new UploadResultDetails
                {
                    ResultType = response.IsSuccessStatusCode ? MDUploadResultDisplayType.Sucessful : MDUploadResultDisplayType.UnableToUpload,
                    Messages = body?.ProcessMessages ?? new List<ProcessMessageModel>()
                };
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
                // An UnableToConnect result carries no messages, and the caller's follow-up steps
                // on success are skipped.
                return new UploadResultDetails { ResultType = MDUploadResultDisplayType.UnableToConnect };
            }
        }
    }
}

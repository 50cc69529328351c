using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Common;
using PRIBEZA.App.Data.Interfaces;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Services;
using PRIBEZA.App.Utilities;

namespace PRIBEZA.App.Managers.Deductions
{
    /// <summary>
    /// The rules of the logbook and odometer fields. Each Validate method returns the error text,
    /// or an empty string when the value is valid.
    /// </summary>
    public static class MyDeductionsValidationManager
    {
        /// <summary>
        /// A logbook must be kept for at least 12 weeks.
        /// </summary>
        public const int MinimumLogbookDays = 12 * 7;

        #region Odometer readings

        /// <summary>
        /// The vehicle's odometer trips on the date and its nearest odometer trips before and after,
        /// with the vehicle's logbook readings (each logbook's start reading on its start date and its
        /// close reading on its end date); a financial-year field also has the vehicle's
        /// start-of-year readings of the other financial years.
        /// </summary>
        public static List<TripOdometerReadingModel> GetOdometerReadings(Guid vehicleId, DateTime date, TripOdometerReadingModel.FieldType fieldType)
        {
            var readings = VehicleLogbookManager.Instance.GetVehicleLogbooks(vehicleId)
                .SelectMany(x => new[] { (Reading: x.StartOdometer, Date: x.LogbookStartDate), (Reading: x.EndOdometer, Date: x.LogbookFinishDate) })
                .Where(x => x.Reading.HasValue && x.Date.HasValue).Select(x => (x.Reading, Date: x.Date.Value));
            if (fieldType == TripOdometerReadingModel.FieldType.FinancialYearField)
            {
                readings = readings.Concat(ServiceContainer.Resolve<IFinancialYearOdometerReadingDatabase>().GetAllReadingsForVehicle(vehicleId).Where(x => x.StartOdometerReading.HasValue && x.FinancialYear != date.FinancialYear())
                    .Select(x => (Reading: x.StartOdometerReading, Date: new DateTime(x.FinancialYear - 1, 7, 1))));
            }

            return TripManager.Instance.GetTripsOdometerReadings(vehicleId, date)
                .Concat(readings.Select(x => new TripOdometerReadingModel { StartReading = x.Reading, EndReading = x.Reading, TripDate = x.Date })).ToList();
        }

        /// <summary>
        /// The readings a start-of-year reading is bounded by, with the vehicle's purchase reading
        /// when it was bought before the financial year began.
        /// </summary>
        public static List<TripOdometerReadingModel> GetStartOfFinancialYearValidReadings(VehicleModel vehicle, List<TripOdometerReadingModel> readings, int financialYear)
        {
            var validReadings = readings.ToList();
            var startOfYear = DeductionYearsManager.StartOfFinancialYearDate((FinancialYear)financialYear);
            if (vehicle?.VehiclePurchaseOdometer != null && vehicle.VehiclePurchaseDate < startOfYear)
            {
                validReadings.Add(new TripOdometerReadingModel { StartReading = vehicle.VehiclePurchaseOdometer, EndReading = vehicle.VehiclePurchaseOdometer, TripDate = vehicle.VehiclePurchaseDate });
            }

            return validReadings;
        }

        /// <summary>
        /// The two readings a new reading on the date must lie between: the highest reading taken
        /// before (or on, when inclusive) the date and the lowest taken after it. Either may be
        /// missing.
        /// </summary>
        public static List<TripOdometerReadingModel> GetNewAvailableReadings(List<TripOdometerReadingModel> readings, DateTime date, bool inclusive)
        {
            var result = new List<TripOdometerReadingModel>();
            var before = readings.Where(x => inclusive ? x.TripDate.Date <= date.Date : x.TripDate.Date < date.Date)
                .OrderByDescending(x => x.EndReading ?? x.StartReading).FirstOrDefault();
            var after = readings.Where(x => x.TripDate.Date > date.Date)
                .OrderBy(x => x.StartReading ?? x.EndReading).FirstOrDefault();

            if (before != null)
            {
                result.Add(new TripOdometerReadingModel { StartReading = before.EndReading ?? before.StartReading, TripDate = before.TripDate });
            }

            if (after != null)
            {
                result.Add(new TripOdometerReadingModel { EndReading = after.StartReading ?? after.EndReading, TripDate = after.TripDate });
            }

            return result;
        }

        /// <summary>
        /// The text that tells the user the range the readings allow; empty with no readings.
        /// foundReadings is set to whether any reading bounds the range.
        /// </summary>
        public static string GetReadingsMessageDetails(List<TripOdometerReadingModel> readings, ref bool foundReadings, bool includeDates)
        {
            var lower = readings?.FirstOrDefault(x => x.StartReading.HasValue);
            var upper = readings?.FirstOrDefault(x => x.EndReading.HasValue);
            foundReadings = lower != null || upper != null;

            string Describe(decimal? reading, DateTime date) => includeDates ? $"{reading} ({date:dd/MM/yyyy})" : $"{reading}";

            if (lower != null && upper != null)
            {
                return $"Odometer reading must be between {Describe(lower.StartReading, lower.TripDate)} and {Describe(upper.EndReading, upper.TripDate)}";
            }

            if (lower != null)
            {
                return $"Odometer reading must be at least {Describe(lower.StartReading, lower.TripDate)}";
            }

            return upper != null ? $"Odometer reading must be no more than {Describe(upper.EndReading, upper.TripDate)}" : string.Empty;
        }

        /// <summary>
        /// A reading must be a whole or decimal number from 0 to the largest distance, and within
        /// the bounds of the valid readings (the message is the error when it is not).
        /// </summary>
        public static string ValidateOdometerReading(string value, List<TripOdometerReadingModel> validReadings, string validReadingsMessage)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return "Odometer reading is required";
            }

            if (!GeneralExpenseManager.IsDistanceValid(value))
            {
                return "Enter a valid odometer reading";
            }

            var reading = value.StringToDecimal();
            var lower = validReadings?.Where(x => x.StartReading.HasValue).Select(x => x.StartReading.Value).DefaultIfEmpty(decimal.MinValue).Max() ?? decimal.MinValue;
            var upper = validReadings?.Where(x => x.EndReading.HasValue).Select(x => x.EndReading.Value).DefaultIfEmpty(decimal.MaxValue).Min() ?? decimal.MaxValue;

            return reading < lower || reading > upper ? validReadingsMessage : string.Empty;
        }

        public static string ValidateReadingNotHigherThanStartReading(string reading, string startReading)
        {
            return reading.IsStringDecimalNumber() && startReading.IsStringDecimalNumber() && reading.StringToDecimal() > startReading.StringToDecimal()
                ? "Reading can't be higher than the logbook start reading"
                : string.Empty;
        }

        public static string ValidatePurchaseReadingField(decimal purchaseReading, decimal? lowestTripReading)
        {
            return lowestTripReading.HasValue && purchaseReading > lowestTripReading.Value
                ? $"Purchase reading can't be higher than {lowestTripReading}, the lowest reading recorded for this vehicle"
                : string.Empty;
        }

        #endregion

        #region Dates

        public static string ValidateFutureDate(DateTime date)
        {
            return date.Date > DateUtilities.DateTime.Now.Date ? "Date can't be in the future" : string.Empty;
        }

        /// <summary>
        /// A new logbook can't start in the future.
        /// </summary>
        public static string ValidateNewLogbookStartDate(DateTime date)
        {
            return ValidateFutureDate(date);
        }

        /// <summary>
        /// An existing logbook is valid for five years, so it can start at the earliest five
        /// financial years back.
        /// </summary>
        public static string ValidateExistingLogbookStartDate(DateTime date)
        {
            var error = ValidateFutureDate(date);
            var earliest = DeductionYearsManager.StartOfFinancialYearDate((FinancialYear)(DateUtilities.DateTime.Now.FinancialYear() - Values.Logbooks.LogbookLifespan));
            return error != string.Empty ? error : date.Date < earliest ? $"Start date can't be before {earliest:dd/MM/yyyy}" : string.Empty;
        }

        /// <summary>
        /// An existing logbook's end date: not in the future, after the start, at least 12 weeks
        /// and at most a year from it.
        /// </summary>
        public static string ValidateExistingLogbookEndDate(DateTime startDate, DateTime endDate)
        {
            var error = ValidateFutureDate(endDate);
            if (error == string.Empty) error = ValidateCloseLogbookDate(startDate, endDate);
            if (error == string.Empty) error = ValidateMoreThan12Weeks(startDate, endDate);
            if (error == string.Empty) error = ValidateWithinOneYear(startDate, endDate, true);
            return error;
        }

        public static string ValidateCloseLogbookDate(DateTime startDate, DateTime closeDate)
        {
            return closeDate.Date <= startDate.Date ? "End date must be after the start date" : string.Empty;
        }

        /// <summary>
        /// The end date must be within a year of the start (on the anniversary when inclusive).
        /// </summary>
        public static string ValidateWithinOneYear(DateTime startDate, DateTime endDate, bool inclusive)
        {
            var limit = startDate.Date.AddYears(1);
            var tooLate = inclusive ? endDate.Date > limit : endDate.Date >= limit;
            return tooLate ? "A logbook can't be kept for more than a year" : string.Empty;
        }

        /// <summary>
        /// Not empty when the period from start to end is shorter than 12 weeks.
        /// </summary>
        public static string ValidateMoreThan12Weeks(DateTime startDate, DateTime endDate)
        {
            return (endDate.Date - startDate.Date).TotalDays < MinimumLogbookDays ? "A logbook must be kept for at least 12 weeks" : string.Empty;
        }

        /// <summary>
        /// A logbook must start after the latest closed logbook finished.
        /// </summary>
        public static string ValidateDatePriorLatestLogbookDate(DateTime date, DateTime latestLogbookFinishDate)
        {
            return date.Date <= latestLogbookFinishDate.Date ? $"Start date must be after {latestLogbookFinishDate:dd/MM/yyyy}, when the last logbook ended" : string.Empty;
        }

        public static string ValidateCurrentFinancialYear(DateTime date)
        {
            return date.FinancialYear() != DateUtilities.DateTime.Now.FinancialYear() ? "Date must be in the current financial year" : ValidateFutureDate(date);
        }

        public static string ValidateLogbookStartDateBeforeOrOnEndDate(DateTime date, DateTime endDate)
        {
            return date.Date > endDate.Date ? "Purchase date can't be after the logbook start date" : string.Empty;
        }

        /// <summary>
        /// The vehicle can't have been bought after its first trip.
        /// </summary>
        public static string ValidatePurchaseVehicleDate(DateTime purchaseDate, DateTime earliestTripDate)
        {
            return purchaseDate.Date > earliestTripDate.Date ? $"Purchase date can't be after {earliestTripDate:dd/MM/yyyy}, the first trip of this vehicle" : string.Empty;
        }

        #endregion

        #region Percentages

        /// <summary>
        /// A use percentage is a number from 0 to 100, and together with the other two no more
        /// than 100.
        /// </summary>
        public static string ValidateLogbookPercentage(string value, string otherValue, string anotherValue)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return string.Empty;
            }

            if (!value.IsStringDecimalNumber() || value.StringToDecimal() < 0 || value.StringToDecimal() > 100)
            {
                return "Enter a percentage from 0 to 100";
            }

            decimal Parse(string text) => text.IsStringDecimalNumber() ? text.StringToDecimal() : 0;
            return Parse(value) + Parse(otherValue) + Parse(anotherValue) > 100 ? "Percentages can't add up to more than 100" : string.Empty;
        }

        #endregion
    }
}

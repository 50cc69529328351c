using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Configuration;
using PRIBEZA.App.Data.Interfaces;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models.Reminders;
using PRIBEZA.App.Services;
using PRIBEZA.App.Utilities;

namespace PRIBEZA.App.Managers.Reminders
{
    /// <summary>
    /// Creates, lists and dismisses the reminders shown in myDeductions.
    /// </summary>
    public static class ReminderManager
    {
        /// <summary>
        /// The deep link a logbook reminder opens: the vehicle screen, beside the backup link.
        /// </summary>
        public static readonly Uri VehicleUri = new Uri(new Uri(Common.Values.Deductions.UriValueBackup), "Vehicle");

        public static IReminderDatabase ReminderRepository => ServiceContainer.Resolve<IReminderDatabase>();

        /// <summary>
        /// Undismissed myDeductions reminders that are due.
        /// </summary>
        public static int CountActiveMyDeductionsReminders() => ReminderRepository.CountActiveReminders();

        /// <summary>
        /// Undismissed myDeductions reminders that are due, oldest first.
        /// </summary>
        public static List<Reminder> GetActiveMyDeductionsReminders()
        {
            var now = DateUtilities.DateTime.Now;
            return ReminderRepository.GetByFeature(ReminderFeatures.myDeductions)
                .Where(x => !x.Dismissed && x.FireDate <= now)
                .OrderBy(x => x.FireDate)
                .ToList();
        }

        /// <summary>
        /// Marks the reminder dismissed, so it is no longer shown or counted.
        /// </summary>
        public static void DismissReminder(Guid reminderId)
        {
            var reminder = ReminderRepository.SelectSingleRow(reminderId);
            if (reminder == null)
            {
                return;
            }

            reminder.Dismissed = true;
            ReminderRepository.InsertOrUpdate(reminder);
        }

        /// <summary>
        /// For each vehicle whose closed logbook still covers the current financial year, and that
        /// has no odometer reading for that year yet, creates once a reminder to record the reading
        /// at the start of the year. The reminders made are kept in the processing history, so a
        /// dismissed reminder is not made again.
        /// </summary>
        public static void CreateLogbookReminders()
        {
            var financialYear = DateUtilities.DateTime.Now.FinancialYear();
            var history = Settings.ReminderProcessingHistory;
            var logbookDatabase = ServiceContainer.Resolve<IVehicleLogbookDatabase>();
            var readingDatabase = ServiceContainer.Resolve<IFinancialYearOdometerReadingDatabase>();
            var vehicleDatabase = ServiceContainer.Resolve<IVehicleDatabase>();

            var vehicleIds = logbookDatabase.GetAllLogbooks(financialYear)
                .Where(x => x.LogbookFinishDate != null && x.LogbookStartDate?.FinancialYear() < financialYear && x.VehicleId.HasValue)
                .Select(x => x.VehicleId.Value)
                .Distinct()
                .ToList();

            var created = false;
            foreach (var vehicleId in vehicleIds)
            {
                var key = $"{vehicleId}_{financialYear}";
                if (history.Any(x => x.ReminderTypeProcessed == ReminderType.LogbookStartFinancialYear && x.Key == key)
                    || readingDatabase.GetFinancialYearOdometerReading(financialYear, vehicleId).Any(x => x.StartOdometerReading.HasValue))
                {
                    continue;
                }

                var vehicle = vehicleDatabase.SelectSingleRow(vehicleId);
                if (vehicle == null)
                {
                    continue;
                }

                ReminderRepository.InsertOrUpdate(new Reminder
                {
                    Title = "Record your odometer reading",
                    Description = $"Record the odometer reading of {vehicle.VehicleRegistration} at the start of the {financialYear.ToFinancialYearText(FinancialYearFormat.Short)} financial year to keep using its logbook.",
                    ReminderType = ReminderType.LogbookStartFinancialYear,
                    Feature = ReminderFeatures.myDeductions,
                    ActionUri = VehicleUri,
                    FireDate = financialYear.GetStartOfFinancialYearDateTime()
                });

                history.Add(new ReminderProcessingHistoryItem { DateProcessed = DateUtilities.DateTime.Now, Key = key, ReminderTypeProcessed = ReminderType.LogbookStartFinancialYear });
                created = true;
            }

            if (created)
            {
                Settings.ReminderProcessingHistory = history;
            }
        }
    }
}

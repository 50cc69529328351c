/*
 * Tests of ReminderManager.CreateLogbookReminders against fresh DeductionsTestServices. The helper
 * stores a vehicle together with a closed logbook that starts at the beginning of a given
 * financial year. A test then creates reminders and reads the active myDeductions reminders.
 * Because the current financial year is taken from the clock, every logbook is placed relative to
 * today.
 */
using System;
using PRIBEZA.App.Data.Deductions;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers.Reminders;
using PRIBEZA.App.Models.Deductions;
using Xunit;

namespace PRIBEZA.App.Tests.App.Deductions
{
    /// <summary>
    /// The logbook reminders made each time myDeductions loads: one per vehicle whose closed logbook
    /// still covers this financial year and whose odometer reading for the year is not recorded.
    /// </summary>
    [Collection("Services")]
    public class ReminderManagerTests : IDisposable
    {
        /// <summary>
        /// Read once per test instance from DateTime.Now, so the logbook years shift with the run
        /// date.
        /// </summary>
        private readonly int _financialYear = DateTime.Now.FinancialYear();

        private readonly DeductionsTestServices _services = new DeductionsTestServices();

        public void Dispose() => _services.Dispose();

        /// <summary>
        /// The logbook starts on 1 July of the given financial year and finishes 90 days later. Its
        /// PK links any odometer readings to the vehicle.
        /// </summary>
        private Guid AddVehicleWithClosedLogbook(string registration, int startFinancialYear)
        {
            var vehicle = new VehicleModel { VehicleRegistration = registration };
            new VehicleDatabase().InsertOrUpdate(vehicle);
            var start = startFinancialYear.GetStartOfFinancialYearDateTime();
            new VehicleLogbookDatabase().InsertOrUpdate(new VehicleLogbookModel
            {
                VehicleId = vehicle.PK,
                LogbookStartDate = start,
                LogbookFinishDate = start.AddDays(90),
                WorkTripsFlag = true,
                WorkUsePercentage = 60
            });
            return vehicle.PK;
        }

        [Fact]
        public void ALogbookStillInUse_GetsOneReminderUntilDismissed()
        {
            // A logbook from last financial year is expected to still cover this one.
            AddVehicleWithClosedLogbook("ABC123", _financialYear - 1);

            ReminderManager.CreateLogbookReminders();
            // Running creation a second time must not add a duplicate reminder.
            ReminderManager.CreateLogbookReminders();

            var reminder = Assert.Single(ReminderManager.GetActiveMyDeductionsReminders());
            Assert.Contains("ABC123", reminder.Description);
            // Only the path of the action URI is compared.
            Assert.Equal("/myDeductions/Vehicle", reminder.ActionUri.AbsolutePath);
            Assert.Equal(1, ReminderManager.CountActiveMyDeductionsReminders());

            ReminderManager.DismissReminder(reminder.PK);
            // A dismissed reminder must stay gone even after creation runs again.
            ReminderManager.CreateLogbookReminders();

            Assert.Empty(ReminderManager.GetActiveMyDeductionsReminders());
            Assert.Equal(0, ReminderManager.CountActiveMyDeductionsReminders());
        }

        [Fact]
        public void NoReminder_ForARecordedReadingANewLogbookOrAnExpiredOne()
        {
            // Started two years back, but this year's start reading is recorded, so no reminder is
            // expected.
            var recorded = AddVehicleWithClosedLogbook("REC001", _financialYear - 2);
            new FinancialYearOdometerReadingDatabase().InsertOrUpdate(new FinancialYearOdometerReadingModel { FinancialYear = _financialYear, VehicleId = recorded, StartOdometerReading = 1000 });
            // Started this financial year, and is expected not to need a reminder.
            AddVehicleWithClosedLogbook("NEW001", _financialYear);
            // Started five years back, and is expected to no longer cover this year.
            AddVehicleWithClosedLogbook("OLD001", _financialYear - 5);

            ReminderManager.CreateLogbookReminders();

            Assert.Empty(ReminderManager.GetActiveMyDeductionsReminders());
        }
    }
}

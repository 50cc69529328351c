using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Common;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.ViewModels.Deductions.Upload;

namespace PRIBEZA.App.Managers.Deductions.Upload
{
    /// <summary>
    /// Works out the claims the upload review shows: a vehicle's claim by the logbook and by the
    /// cents per kilometre methods, and the year's work-related self-education total. Expense
    /// amounts are taken less the GST in them while the user was registered.
    /// </summary>
    public class DeductionCalculationManager
    {
        private readonly List<DateRangeModel> _gstRegisteredDates;
        private readonly bool _registeredForGst;
        private readonly bool _registeredForGstWholeYear;

        public DeductionCalculationManager(List<DateRangeModel> gstRegisteredDates, bool registeredForGst, bool registeredForGstWholeYear)
        {
            _gstRegisteredDates = gstRegisteredDates;
            _registeredForGst = registeredForGst;
            _registeredForGstWholeYear = registeredForGstWholeYear;
        }

        /// <summary>
        /// The logbook method: the vehicle's expenses at the logbook's work, business and
        /// self-education use; the self-education part at its own use. No logbook claims nothing.
        /// </summary>
        public CalculationResultModel CalculateCarAndMotorVehicleExpensesClaimAmountByLogbook(int financialYear, IEnumerable<GeneralExpenseModel> expenses, VehicleLogbookModel logbook)
        {
            var result = new CalculationResultModel { CalculationMethod = CalculationResultModel.CalculationType.LogBook };
            if (logbook == null)
            {
                return result;
            }

            var expensesTotal = expenses.Sum(x => x.GstAdjustedClaimAmount(_registeredForGst, _registeredForGstWholeYear, _gstRegisteredDates));
            result.Total = Round(expensesTotal * (logbook.WorkUsePercentage + logbook.BusinessPercentage + logbook.SelfEducationPercentage) / 100);
            result.SelfEdTotal = Round(expensesTotal * logbook.SelfEducationPercentage / 100);
            return result;
        }

        /// <summary>
        /// The cents per kilometre method: the year's rate on the vehicle's claimable trips, up to
        /// the claimable distance when the limit applies; the self-education part in the share its
        /// trips are of that distance.
        /// </summary>
        public CalculationResultModel CalculateCarAndMotorVehicleExpensesClaimAmountByCentsPerKm(int financialYear, IEnumerable<TripModel> trips, bool applyClaimableThreshold)
        {
            var claimableTrips = trips.Where(x => x.CanClaimFlag).ToList();
            var distance = claimableTrips.Sum(x => x.TotalDistance);
            var claimedDistance = applyClaimableThreshold ? Math.Min(distance, Values.Deductions.CentsPerKilometreClaimableThreshold) : distance;
            var total = Round(claimedDistance * CarExpenseRateManager.GetCentsPerKM(financialYear));
            var selfEducationDistance = claimableTrips.Where(x => x.TripType == TripModel.TripUseType.SelfEducation).Sum(x => x.TotalDistance);

            return new CalculationResultModel
            {
                CalculationMethod = CalculationResultModel.CalculationType.CentPerKM,
                Total = total,
                SelfEdTotal = distance == 0 ? 0 : Round(total * selfEducationDistance / distance)
            };
        }

        /// <summary>
        /// The year's work-related self-education claim. Before FY2022 the first $250 of it is not
        /// deductible, less the non-deductible expenses, which count against that $250.
        /// </summary>
        public decimal CalulateWorkRelatedSelfEdExpenses(int financialYear, decimal logbookTotal, decimal generalTotal, decimal repairsTotal, decimal centsPerKmTotal, decimal nonDeductibleExpensesTotal)
        {
            var total = logbookTotal + generalTotal + repairsTotal + centsPerKmTotal;
            if (!DeductionYearsManager.IsGreaterThan(FinancialYear.FY2022, financialYear))
            {
                return total;
            }

            return Math.Max(0, total - Math.Max(0, Values.Deductions.SelfEdThreshold - nonDeductibleExpensesTotal));
        }

        private static decimal Round(decimal value) => Math.Round(value, Values.Deductions.DeducationCalculationPrecision);
    }
}

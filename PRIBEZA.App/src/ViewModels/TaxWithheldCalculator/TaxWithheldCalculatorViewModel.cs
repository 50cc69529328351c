using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using PRIBEZA.App.Common;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Rates;
using Xamarin.Forms;
using static PRIBEZA.App.Utilities.ServiceUtilities;

namespace PRIBEZA.App.ViewModels.TaxWithheldCalculator
{
    /// <summary>
    /// Works out the tax withheld from a weekly, fortnightly or monthly pay with the withholding
    /// coefficients of the latest bundled year not after the configured one: schedule 1, or
    /// schedule 8 with a study loan; scale 2 when the tax-free threshold is claimed, 1 when not,
    /// 4 without a tax file number.
    /// </summary>
    public class TaxWithheldCalculatorViewModel : BaseViewModel<TaxWithheldCalculatorViewModel>
    {
        #region Fields
        private const int Weekly = 0;
        private const int Fortnightly = 1;
        private string _pay;
        private string _result;
        #endregion

        #region Constructor
        public TaxWithheldCalculatorViewModel(Func<AnalyticsContext> analyticsContext)
            : base(analyticsContext)
        {
            CalculateCommand = new Command(HandleCalculate);
        }
        #endregion

        #region Properties
        /// <summary>
        /// The pay periods, in the order of SelectedPayFrequency.
        /// </summary>
        public List<string> PayFrequencies { get; } = new List<string> { "Weekly", "Fortnightly", "Monthly" };

        /// <summary>
        /// The index of the pay period in PayFrequencies.
        /// </summary>
        public int SelectedPayFrequency { get; set; }

        /// <summary>
        /// The gross pay of one period, in dollars.
        /// </summary>
        public string Pay
        {
            get => _pay;
            set
            {
                _pay = value;
                TriggerPropertyChanged(nameof(Pay));
            }
        }

        /// <summary>
        /// Whether the payee gave a tax file number.
        /// </summary>
        public bool HasTaxFileNumber { get; set; } = true;

        /// <summary>
        /// Whether the payee claims the tax-free threshold.
        /// </summary>
        public bool ClaimsTaxFreeThreshold { get; set; } = true;

        /// <summary>
        /// Whether the payee has a study or training loan.
        /// </summary>
        public bool HasStudyLoan { get; set; }

        /// <summary>
        /// The tax withheld, or what to enter.
        /// </summary>
        public string Result
        {
            get => _result;
            set
            {
                _result = value;
                TriggerPropertyChanged(nameof(Result));
            }
        }

        /// <summary>
        /// Works out the tax withheld.
        /// </summary>
        public ICommand CalculateCommand { get; }
        #endregion

        #region Methods
        /// <summary>
        /// Uses the configuration already held; any error counts as disabled.
        /// </summary>
        public static bool IsEnabled()
        {
            try
            {
                return GetYear() != null;
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// The tax withheld from one period's pay, in whole dollars.
        /// </summary>
        public static decimal CalculateTaxWithheld(WitholdingSchedules year, decimal pay, int payFrequency, bool hasTaxFileNumber, bool claimsTaxFreeThreshold, bool hasStudyLoan)
        {
            var scaleNumber = !hasTaxFileNumber ? 4 : claimsTaxFreeThreshold ? 2 : 1;
            var scheduleNumber = hasStudyLoan && hasTaxFileNumber ? 8 : 1;
            var scale = year.Schedules.Value.First(x => x.Schedule == scheduleNumber).Scales.First(x => x.Scale == scaleNumber);

            // A fortnight is two weeks and a month three thirteenths of a quarter (13 weeks).
            var weekly = payFrequency == Weekly ? pay : payFrequency == Fortnightly ? pay / 2 : pay * 3 / 13;
            var earnings = Math.Truncate(weekly) + 0.99m;
            var row = scale.Coefficients.First(x => earnings < x.WeeklyEarningsThreshold);
            var weeklyTax = Math.Max(0, Math.Round(row.CoefficientA * earnings - row.CoefficientB, MidpointRounding.AwayFromZero));

            return payFrequency == Weekly ? weeklyTax : payFrequency == Fortnightly ? weeklyTax * 2 : Math.Round(weeklyTax * 13 / 3, MidpointRounding.AwayFromZero);
        }

        private static WitholdingSchedules GetYear()
        {
            var configuredYear = RemoteConfigurationManager.GetFinancialYear(RemoteConfigurationParameter.TaxWithheldCalculatorLatestYear);

            return Data.Rates.WitholdingSchedules.Where(x => (int)x.Year <= configuredYear).OrderByDescending(x => x.Year).FirstOrDefault();
        }

        private void HandleCalculate()
        {
            try
            {
                if (!decimal.TryParse(Pay, out var pay) || pay < 0)
                {
                    Result = "Enter your pay as an amount in dollars.";
                    return;
                }

                var tax = CalculateTaxWithheld(GetYear(), pay, SelectedPayFrequency, HasTaxFileNumber, ClaimsTaxFreeThreshold, HasStudyLoan);
                Result = $"Tax withheld: {tax.FormatCurrencyWholeDollar()} {PayFrequencies[SelectedPayFrequency].ToLowerInvariant()}";
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }
        #endregion
    }
}

/*
 * Holds the working holiday maker rate rows for one financial year, built once in the constructor
 * from the bundled rate data. It also holds the stale-configuration flag passed in by the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Models;

namespace PRIBEZA.App.ViewModels.TaxRates
{
    public class WorkingHolidayMakersViewModel : BaseViewModel<WorkingHolidayMakersViewModel>
    {
        private List<TaxRateItem> _taxRateItems = new List<TaxRateItem>();
        private bool _isConfigurationStale;
        public WorkingHolidayMakersViewModel(Func<AnalyticsContext> analyticsContext, int financialYear, bool isConfigurationStale) : base(analyticsContext)
        {
            // FinancialYear must be set before the lookup below, because the lookup's lambda reads
            // it.
            FinancialYear = financialYear;
            IsConfigurationStale = isConfigurationStale;
            // Each rate becomes a TaxRateItem numbered from 1 in source order, so the third rate
            // gets number 3.
            var rates = Data.Rates.TaxRates.FirstOrDefault(x => (int)x.Year == FinancialYear).WorkingHolidayMakerRates.Value.Select((rate, index) => new TaxRateItem(index + 1, rate.Income, rate.Tax));
            TaxRateItems = new List<TaxRateItem>(rates);
        }

        public List<TaxRateItem> TaxRateItems
        {
            get => _taxRateItems;
            set
            {
                _taxRateItems = value;
                TriggerPropertyChanged(nameof(TaxRateItems));
            }
        }
        public bool IsConfigurationStale
        {
            get => _isConfigurationStale;
            set
            {
                _isConfigurationStale = value;
                TriggerPropertyChanged(nameof(IsConfigurationStale));
            }
        }

        /// <summary>
        /// Changing this after construction does not rebuild TaxRateItems.
        /// </summary>
        public int FinancialYear { get; set; }
    }
}

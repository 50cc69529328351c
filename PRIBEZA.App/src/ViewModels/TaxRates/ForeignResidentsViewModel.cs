/*
 * Builds the tax-rate table for foreign residents in one financial year. The constructor finds
 * that year's entry in the static rate data and numbers each income bracket from 1. Setting
 * TaxRateItems or IsConfigurationStale raises a property-changed notification so bound views
 * refresh.
 */
using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Rates;

using System;

namespace PRIBEZA.App.ViewModels.TaxRates
{
    public class ForeignResidentsViewModel : BaseViewModel<ForeignResidentsViewModel>
    {
        public ForeignResidentsViewModel(Func<AnalyticsContext> analyticsContext, int financialYear, bool isConfigurationStale) : base(analyticsContext)
        {
            FinancialYear = financialYear;
            IsConfigurationStale = isConfigurationStale;
            // The year must be present in Data.Rates.TaxRates: if it is not, FirstOrDefault yields
            // null and the member access throws. Numbering starts at 1, so the first bracket is
            // row 1, which TaxRateItem shades white.
            var taxRates = Data.Rates.TaxRates.FirstOrDefault(x => (int) x.Year == FinancialYear).ForeignResidentRates.Value.Select((rate, index) => new TaxRateItem(index + 1, rate.Income, rate.Tax));
            TaxRateItems = new List<TaxRateItem>(taxRates);
        }

        private bool _isConfigurationStale;
        private List<TaxRateItem> _taxRateItems = new List<TaxRateItem>();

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

        public int FinancialYear { get; set; }
    }
}

/*
 * Builds the resident tax-rate table for one financial year and offers two commands that open
 * external information pages in the in-app browser. The table is built the same way as the
 * foreign-resident version, from the ResidentRates of the matching year entry. Each command sends
 * an analytics navigation event before it opens its page.
 */
using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Models;
using Xamarin.Forms;

using System;
using System.Threading.Tasks;
using PRIBEZA.App.Utilities;

namespace PRIBEZA.App.ViewModels.TaxRates
{
    public class ResidentsViewModel : BaseViewModel<ResidentsViewModel>
    {
        public ResidentsViewModel(Func<AnalyticsContext> analyticsContext, int financialYear, bool isConfigurationStale) : base(analyticsContext)
        {
            FinancialYear = financialYear;
            IsConfigurationStale = isConfigurationStale;
            // Throws if the year has no entry in Data.Rates.TaxRates; row numbers start at 1 to
            // match the alternating shading in TaxRateItem.
            var taxRates = Data.Rates.TaxRates.FirstOrDefault(x => (int) x.Year == FinancialYear).ResidentRates.Value.Select((rate, index) => new TaxRateItem(index + 1, rate.Income, rate.Tax));
            TaxRateItems = new List<TaxRateItem>(taxRates);
        }

        /// <summary>
        /// The expression body creates a new Command each time the property is read, so every
        /// binding gets its own instance.
        /// </summary>
        public Command NavigateToYourResidencyUrlCommand => new Command(async () => await HandleNavigateToYourResidencyUrlCommand());

        private async Task HandleNavigateToYourResidencyUrlCommand()
        {
            // The analytics event is sent before navigation, so it is recorded even if opening the
            // browser fails. Exceptions from either step are logged and not rethrown, so the async
            // lambda never faults.
            try
            {
                AnalyticsUtilities.SendExternalNavigationEvent(AnalyticsContext, "View residency requirements");
                await AppNavigation.OpenInAppBrowser(Common.Links.PRIBEZA.YourResidency);
            }
            catch (Exception exception)
            {
                ServiceUtilities.Logging.LogError(exception);
            }
        }

        /// <summary>
        /// Works like the residency command but sends a different event label and opens a different
        /// link.
        /// </summary>
        public Command NavigateToMedicareLevyUrlCommand => new Command(async () => await HandleNavigateToMedicareLevyUrlCommand());

        private async Task HandleNavigateToMedicareLevyUrlCommand()
        {
            try
            {
                AnalyticsUtilities.SendExternalNavigationEvent(AnalyticsContext, "View Medicare Levy Information");
                await AppNavigation.OpenInAppBrowser(Common.Links.PRIBEZA.MedicareLevy);
            }
            catch (Exception exception)
            {
                ServiceUtilities.Logging.LogError(exception);
            }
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

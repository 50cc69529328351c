/*
 * Records onboarding as seen for a financial year as soon as the view model is built. It also
 * offers a button that pushes the prefill data check summary page for that same year, forwarding
 * whether non-lodgment advice has been seen.
 */
using System;
using PRIBEZA.App.Configuration;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views.TaxTimeLifeCycle;

namespace PRIBEZA.App.ViewModels.TaxTimeLifeCycle
{
    using Settings = PRIBEZA.App.Configuration.Settings;

    public class OnboardingViewModel : BaseTaxTimeLifeCycleViewModel<OnboardingViewModel>
    {
        private readonly bool _hasSeenNonLodgmentAdvice;
        
        public OnboardingViewModel(Func<AnalyticsContext> analyticsContext, int financialYear, bool hasSeenNonLodgmentAdvice) : base(analyticsContext, financialYear)
        {
            try
            {
                _hasSeenNonLodgmentAdvice = hasSeenNonLodgmentAdvice;
                // The history is read, updated for this year's text and assigned back, so the
                // change goes through the Settings setter rather than only altering the local
                // value.
                var taxTimeLifecycleHistory = Settings.OnboardingHistory; 
                taxTimeLifecycleHistory.Update(FinancialYearText, true); 
                Settings.OnboardingHistory = taxTimeLifecycleHistory;
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex, false);
            }
        }

        /// <summary>
        /// A new command is built on each read of this property; any navigation error is logged
        /// instead of propagating.
        /// </summary>
        public IAsyncCommand ButtonCommand => new AsyncCommand(async () =>
        {
            try
            {
                await AppNavigation.PushPage(new PrefillDataCheckSummaryView(FinancialYear, _hasSeenNonLodgmentAdvice), true);
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex, false);
            }
        });
    }
}

using System;
using System.Threading.Tasks;
using PRIBEZA.App.Configuration;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers.TaxTimeLifecycle;
using PRIBEZA.App.Models;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views.TaxTimeLifeCycle;

namespace PRIBEZA.App.ViewModels.TaxTimeLifeCycle
{
    using Settings = PRIBEZA.App.Configuration.Settings;

    /// <summary>
    /// View model for Non-lodgment advice and actions
    /// </summary>
    public class NonLodgmentAdviceViewModel : BaseTaxTimeLifeCycleViewModel<NonLodgmentAdviceViewModel>
    {
        /// <summary>
        /// The command to handle the various actions for 
        /// the non-lodgment advice module
        /// </summary>
        public IAsyncCommand NavigateToActionCommand { get; set; }

        /// <inheritdoc />
        public NonLodgmentAdviceViewModel(Func<AnalyticsContext> analyticsContext, int financialYear) : base(analyticsContext, financialYear)
        {
            // The command argument carries the chosen action as a string; non-string arguments are
            // ignored.
            NavigateToActionCommand = new AsyncCommand(async args => await HandleNavigateToActionCommand(args));
        }
        
        /// <summary>
        /// Handles the business logic that are executed after clicking Continue or Remind me later buttons
        /// </summary>
        /// <param name="args"></param>
        private async Task HandleNavigateToActionCommand(object args)
        {
            try
            {
                if (args is string action)
                {
                    // Only "DoNotShow" records the choice; any other string still navigates
                    // onward, but nothing is saved.
                    var doNotShowAgain = action == "DoNotShow";
                    if (doNotShowAgain)
                    {
                        // Send analytics regarding do not show again checkbox
                        AnalyticsUtilities.SendEvent(AnalyticsContext, EventName.DoNotShowAgain);
                        
                        // Set do not show status
                        var history = Settings.DoNotShowTTLCNLAAgainHistory;
                        // The setting is read, changed and then assigned back, because changing
                        // the returned history alone does not persist it.
                        history.Update(FinancialYearText, true);
                        // The choice is stored per financial year, so each year's advice can be
                        // hidden separately.
                        Settings.DoNotShowTTLCNLAAgainHistory = history;
                    }

                    // Navigate to the Pre-Fill data check screen if onboarding is shown otherwise navigate to the onboarding view
                    if (!TaxTimeLifecycleManager.HasSeenOnboarding(FinancialYearText))
                    {
                        // Navigate to onboarding screen
                        await AppNavigation.PushPage(
                            new OnboardingView(FinancialYear, true), animated: !doNotShowAgain);
                    }
                    else
                    {
                        // Navigate to pre-fill data check screen
                        await AppNavigation.PushPage(
                            new PrefillDataCheckSummaryView(FinancialYear, true), animated: !doNotShowAgain);
                    }
                }
            }
            catch (Exception ex)
            {
                // Handle exception
                ServiceUtilities.Logging.LogError(ex);
            }
        }
    }
}

/*
 * Drives the More menu, which shows one of two fixed item lists depending on whether the user is
 * signed in, and keeps each item's availability in step with remote configuration. Sign-in changes
 * raise a property change so bindings read MenuItems again. Configuration changes set a pending
 * flag, which is consumed at once when a More menu page is on screen, or after the background
 * fetch the next time the page reappears. InitialiseDataAsync does the first fetch and stops
 * loading when an app update is required, and HandleBackNavigation detaches the configuration
 * handler before leaving.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Messages;
using PRIBEZA.App.Models;
using PRIBEZA.App.Services;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Menus;
using PRIBEZA.App.ViewModels.TaxRates;
using PRIBEZA.App.Views.AgentDetails;
using PRIBEZA.App.Views.BusinessPerformanceCheck;
using PRIBEZA.App.Views.Dashboard;
using PRIBEZA.App.Views.Deductions;
using PRIBEZA.App.Views.Details;
using PRIBEZA.App.Views.Others;
using PRIBEZA.App.Views.Settings;
using PRIBEZA.App.Views.SystemMessages;
using PRIBEZA.App.Views.TaxRates;
using PRIBEZA.App.Views.ToolsAndCalculators;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Dashboard
{
    public class MoreMenuViewModel : BaseViewModel<MoreMenuViewModel>
    {
        /// <summary>
        /// Set by ConfigurationChanged and cleared by UpdateConfiguration, so several notifications
        /// arriving before the next update lead to a single recomputation.
        /// </summary>
        bool _configurationHasChanged;

        /// <summary>
        /// Shown when signed in. Items built with an availability delegate are re-evaluated by
        /// UpdateFeatureStatus, and the rest are left untouched.
        /// </summary>
        ExtendedObservableCollection<MenuItemViewModel> _authenticatedMenuItems = new ExtendedObservableCollection<MenuItemViewModel>
        {
            MenuItemViewModel.MakeMenuTitle(MoreMenuView.PageTitle),
            MenuItemViewModel.MakeMenuItem<MyDetailsView>(MyDetailsView.PageTitle, "UserBlackImage", "UserLightBackgroundDisabledImage", () => Common.RemoteConfigurationFeature.MyDetails.IsEnabled()),
            MenuItemViewModel.MakeMenuItem<AgentDetailsView>(AgentDetailsView.PageTitle, "AgentDetailsBlackImage", "AgentDetailsLightBackgroundDisabledImage", () => Common.RemoteConfigurationFeature.AgentDetails.IsEnabled()),
            MenuItemViewModel.MakeMenuItem<MyDeductionsView>("myDeductions", "MyDeductionsBlackImage"),
            MenuItemViewModel.MakeMenuItem<ToolsAndCalculatorsView>(ToolsAndCalculatorsView.PageTitle, "CalculatorBlackImage", null, null, null, null, false, true, false, false, false, false),
            MenuItemViewModel.MakeMenuItemSeparator(),
            MenuItemViewModel.MakeMenuItem<SettingsView>(SettingsView.PageTitle, "SettingsBlackImage"),
            MenuItemViewModel.MakeMenuItem<HelpAndSupportView>(HelpAndSupportView.PageTitle, "HeadsetBlackImage"),
            MenuItemViewModel.MakeMenuItem<SystemMessagesListView>("Messages", "BellBlackImage"),
            MenuItemViewModel.MakeMenuItem<LinksMenuView>(LinksMenuView.PageTitle, "LinkBlackImage", null, null, null, null, false, true, false, false, false, false),
            MenuItemViewModel.MakeMenuItem<AboutMenuView>(AboutMenuView.PageTitle, "InformationBlackImage", null, null, null, null, false, true, false, false, false, false)
        };

        /// <summary>
        /// Shown when signed out. It repeats the settings, help, messages, links and about entries
        /// of the signed-in list, but as separate instances.
        /// </summary>
        ExtendedObservableCollection<MenuItemViewModel> _unauthenticatedMenuItems = new ExtendedObservableCollection<MenuItemViewModel>
        {
            MenuItemViewModel.MakeMenuTitle(MoreMenuView.PageTitle),
            MenuItemViewModel.MakeMenuItem<InformationView>("Business performance check", "BusinessCheckBlackImage", "BusinessCheckLightBackgroundDisabledImage", () => BusinessPerformanceCheck.InformationViewModel.IsEnabled()),
            MenuItemViewModel.MakeMenuItem<TaxRatesView>(TaxRatesView.PageTitle, "CalculatorBlackImage", "CalculatorLightBackgroundDisabledImage", () => TaxRatesViewModel.IsEnabled()),
            MenuItemViewModel.MakeMenuItemSeparator(),
            MenuItemViewModel.MakeMenuItem<SettingsView>(SettingsView.PageTitle, "SettingsBlackImage"),
            MenuItemViewModel.MakeMenuItem<HelpAndSupportView>(HelpAndSupportView.PageTitle, "HeadsetBlackImage"),
            MenuItemViewModel.MakeMenuItem<SystemMessagesListView>("Messages", "BellBlackImage"),
            MenuItemViewModel.MakeMenuItem<LinksMenuView>(LinksMenuView.PageTitle, "LinkBlackImage", null, null, null, null, false, true, false, false, false, false),
            MenuItemViewModel.MakeMenuItem<AboutMenuView>(AboutMenuView.PageTitle, "InformationBlackImage", null, null, null, null, false, true, false, false, false, false)
        };

        /// <summary>
        /// Evaluated on every read, so it follows the authentication state at that moment. Bindings
        /// only pick up the other list after a property change for MenuItems is raised.
        /// </summary>
        public ExtendedObservableCollection<MenuItemViewModel> MenuItems => ServiceUtilities.Authentication.IsAuthenticated
            ? _authenticatedMenuItems
            : _unauthenticatedMenuItems;

        public MoreMenuViewModel(Func<AnalyticsContext> analyticsContext) : base(analyticsContext)
        {
            // Any authentication change makes bindings read MenuItems again, so the list that
            // matches the new state is shown.
            ServiceUtilities.Messenger.Subscribe<AuthenticationChangedMessage>(message => TriggerPropertyChanged(nameof(MenuItems)));
            // This handler stays attached until HandleBackNavigation removes it.
            RemoteConfigurationManager.ConfigurationChanged += ConfigurationChanged;
        }

        public override void OnAppearing()
        {
            try
            {
                // Later appearances start a background fetch so that configuration changes made
                // while the page was hidden are applied. The first appearance skips it.
                if (!IsFirstLoad)
                    FetchAndUpdateConfiguration();

                base.OnAppearing();
            }
            catch(Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        public async Task HandleBackNavigation()
        {
            try
            {
                // Detaching before popping means a configuration change arriving after the page
                // leaves no longer reaches this instance.
                RemoteConfigurationManager.ConfigurationChanged -= ConfigurationChanged;
                await AppNavigation.PopCurrentPage();
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        public override async Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None)
        {
            try
            {
                await RemoteConfigurationManager.Fetch();

                // When an update is required, feature states are not refreshed, and false is
                // returned after the update message is shown.
                if (RemoteConfigurationManager.AppUpdateRequired)
                {
                    await ServiceUtilities.Dialog.HideProgressOverlay();
                    await SystemMessageManager.DisplayUpdateRequired();
                    return false;
                }
                else
                {
                    UpdateFeatureStatus();
                    await ServiceUtilities.Dialog.HideProgressOverlay();
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Errors hide the overlay, show a message using the caller's options and return
                // false instead of rethrowing.
                await ServiceUtilities.Dialog.HideProgressOverlay();
                await ErrorMessageManager.DisplayErrorMessage(ex, options);
                return false;
            }
            finally
            {
                // Runs on every path. Clearing the busy and stale flags is queued to the main
                // thread, so it may happen after the result is returned.
                ServiceUtilities.MainThread.BeginInvokeOnMainThread(() =>
                {
                    IsBusy = false;
                    DataStale = false;
                });
            }
        }

        void ConfigurationChanged(object sender, EventArgs e)
        {
            try
            {
                _configurationHasChanged = true;
                // The update is applied at once only when the page on screen is bound to any
                // MoreMenuViewModel. Otherwise the flag stays set until the fetch on the next
                // OnAppearing.
                if (AppNavigation.CurrentPage?.BindingContext is MoreMenuViewModel)
                    ServiceUtilities.MainThread.BeginInvokeOnMainThread(() => UpdateConfiguration());
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        void FetchAndUpdateConfiguration()
        {
            // Fire-and-forget: OnAppearing does not wait for it, and a failed fetch is only
            // logged, leaving availability as it was.
            Task.Run(async () =>
            {
                try
                {
                    await RemoteConfigurationManager.Fetch();
                    ServiceUtilities.MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        // Both branches touch the UI, so they are queued to the main thread.
                        if (RemoteConfigurationManager.AppUpdateRequired)
                            await SystemMessageManager.DisplayUpdateRequired();
                        else
                            UpdateConfiguration();
                    });
                }
                catch(Exception ex)
                {
                    ServiceUtilities.Logging.LogError(ex);
                }
            });
        }

        void UpdateConfiguration()
        {
            try
            {
                // Because the flag is cleared before recomputing, a second call with no new change
                // does nothing.
                if (_configurationHasChanged)
                {
                    _configurationHasChanged = false;
                    UpdateFeatureStatus();
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        void UpdateFeatureStatus()
        {
            try
            {
                // Walks only the list for the current authentication state. Items with no
                // CheckAvailability delegate are skipped.
                foreach (var item in MenuItems)
                {
                    if (item.CheckAvailability != null)
                        item.IsAvailable = item.CheckAvailability.Invoke();
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }
    }
}

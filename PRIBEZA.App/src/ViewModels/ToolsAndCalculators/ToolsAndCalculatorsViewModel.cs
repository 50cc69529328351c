/*
 * Builds a menu of tools and calculators and enables or disables its entries from remote
 * configuration. The first load fetches configuration, shows an update-required message and stops
 * if the app is outdated, and otherwise runs each entry's availability check. Later changes arrive
 * in two ways: the ConfigurationChanged event, and a background fetch in OnAppearing when
 * IsFirstLoad is false. Both reach UpdateConfiguration, which re-runs the checks only while the
 * change flag is set. HandleBackNavigation removes the event handler before popping the page.
 */
using PRIBEZA.App.Common;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Models;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.BusinessPerformanceCheck;
using PRIBEZA.App.ViewModels.Menus;
using PRIBEZA.App.ViewModels.TaxRates;
using PRIBEZA.App.ViewModels.TaxWithheldCalculator;
using PRIBEZA.App.Views.ABNLookup;
using PRIBEZA.App.Views.BusinessPerformanceCheck;
using PRIBEZA.App.Views.TaxRates;
using PRIBEZA.App.Views.TaxWithheldCalculator;
using PRIBEZA.App.Views.ToolsAndCalculators;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.ToolsAndCalculators
{
    public class ToolsAndCalculatorsViewModel : BaseViewModel<ToolsAndCalculatorsViewModel>
    {
        ExtendedObservableCollection<MenuItemViewModel> _menuItems;
        Command _openAllExternalToolsCommand;

        /// <summary>
        /// Set by every ConfigurationChanged event and cleared only by UpdateConfiguration, so
        /// availability is re-evaluated once per observed change.
        /// </summary>
        bool _configurationHasChanged;

        public ToolsAndCalculatorsViewModel(Func<AnalyticsContext> analyticsContext) : base(analyticsContext, null)
        {
            // The handler stays attached until HandleBackNavigation removes it, so the event keeps
            // a reference to this instance until then.
            RemoteConfigurationManager.ConfigurationChanged += ConfigurationChanged;
        }

        public override async Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None)
        {
            try
            {
                await RemoteConfigurationManager.Fetch(RemoteConfigurationFetchType.Default);

                // When an update is required, the overlay is hidden before the update message and
                // false is returned, so menu availability is never evaluated.
                if (RemoteConfigurationManager.AppUpdateRequired)
                {
                    await ServiceUtilities.Dialog.HideProgressOverlay();
                    await SystemMessageManager.DisplayUpdateRequired();
                    
                    return false;
                }

                // Reading MenuItems inside UpdateFeatureStatus builds the collection if it does
                // not exist yet.
                UpdateFeatureStatus();

                await ServiceUtilities.Dialog.HideProgressOverlay();

                return true;
            }
            catch (Exception e)
            {
                // Any failure, including from the fetch, hides the overlay and shows an error
                // using the caller's options, then returns false.
                await ServiceUtilities.Dialog.HideProgressOverlay();
                await ErrorMessageManager.DisplayErrorMessage(e, options);

                return false;
            }
            finally
            {
                // Runs on success, update-required and error alike; because the work is posted to
                // the main thread, IsBusy and DataStale may change after this method has returned.
                ServiceUtilities.MainThread.BeginInvokeOnMainThread(() =>
                {
                    IsBusy = false;
                    DataStale = false;
                });
            }
        }

        #region Public Properties

        public ExtendedObservableCollection<MenuItemViewModel> MenuItems
        {
            // The collection is created through the setter, so SetProperty raises a change
            // notification on the first read.
            get { return _menuItems ?? (MenuItems = MakeMenuItems()); }
            set { SetProperty(nameof(MenuItems), ref _menuItems, value); }
        }

        public Command OpenAllExternalToolsCommand
        {
            get { return _openAllExternalToolsCommand ?? (OpenAllExternalToolsCommand = new Command(async () => await OpenAllExternalTools())); }
            set { SetProperty(nameof(OpenAllExternalToolsCommand), ref _openAllExternalToolsCommand, value); }
        }

        #endregion

        #region Private Methods

        ExtendedObservableCollection<MenuItemViewModel> MakeMenuItems()
        {
            // Entries created with a null availability check, such as "Tax return tools", are
            // skipped by UpdateFeatureStatus, so they keep whatever state MakeMenuItem gives them.
            var menuItems = new ExtendedObservableCollection<MenuItemViewModel>
            {
                MenuItemViewModel.MakeMenuTitle(ToolsAndCalculatorsView.PageTitle),
                MenuItemViewModel.MakeMenuItem<TaxWithheldCalculatorView>("Tax withheld calculator", "CalculatorBlackImage", "CalculatorLightBackgroundDisabledImage", () => TaxWithheldCalculatorViewModel.IsEnabled()),
                MenuItemViewModel.MakeMenuItem<SearchView>("ABN Lookup", "MagnifyingGlassBlackImage", null, null),
                MenuItemViewModel.MakeMenuItem<InformationView>("Business performance check", "BusinessCheckBlackImage", "BusinessCheckLightBackgroundDisabledImage", () => InformationViewModel.IsEnabled()),
                MenuItemViewModel.MakeMenuItem<TaxRatesView>(TaxRatesView.PageTitle, "CalculatorBlackImage", "CalculatorLightBackgroundDisabledImage", () => TaxRatesViewModel.IsEnabled()),
                MenuItemViewModel.MakeMenuItem<TaxReturnToolsView>("Tax return tools", "TaxReturnBlackImage", null, null)
            };

            return menuItems;
        }

        async Task OpenAllExternalTools()
        {
            try
            {
                // The analytics event is sent before the browser opens; a failure in either step
                // is only logged and the user sees no error.
                AnalyticsUtilities.SendExternalNavigationEvent(AnalyticsContext, "View All Tools and Calculators");
                await AppNavigation.OpenInAppBrowser(Links.PRIBEZA.CalculatorsAndTools);
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
            }
        }

        void ConfigurationChanged(object sender, EventArgs e)
        {
            try
            {
                _configurationHasChanged = true;

                // The discard only tests the type, so any view model of this type as binding
                // context triggers the update, not necessarily this instance; otherwise the flag
                // stays set and waits for a later UpdateConfiguration.
                if (AppNavigation.CurrentPage?.BindingContext is ToolsAndCalculatorsViewModel _)
                {
                    ServiceUtilities.MainThread.BeginInvokeOnMainThread(() => { UpdateConfiguration(); });
                }
            }
            catch (Exception exception)
            {
                ServiceUtilities.Logging.LogError(exception);
            }
        }

        void UpdateFeatureStatus()
        {
            try
            {
                // An exception thrown by one check ends the loop, so later items keep their
                // previous availability.
                foreach (MenuItemViewModel m in MenuItems)
                {
                    if (m.CheckAvailability != null)
                    {
                        m.IsAvailable = m.CheckAvailability();
                    }
                }
            }
            catch (Exception exception)
            {
                ServiceUtilities.Logging.LogError(exception);
            }
        }

        void UpdateConfiguration()
        {
            try
            {
                if (_configurationHasChanged)
                {
                    // The flag is cleared before the checks run, so a failing check does not leave
                    // it set for a retry.
                    _configurationHasChanged = false;
                    UpdateFeatureStatus();
                }
            }
            catch (Exception exception)
            {
                ServiceUtilities.Logging.LogError(exception);
            }
        }

        void FetchAndUpdateConfiguration()
        {
            // The fetch runs on a background task and is not awaited, so OnAppearing returns at
            // once.
            Task.Run(async () =>
            {
                try
                {
                    await RemoteConfigurationManager.Fetch(RemoteConfigurationFetchType.Default);

                    // Handling moves to the main thread because it changes bound menu items and
                    // shows a dialog.
                    ServiceUtilities.MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        if (RemoteConfigurationManager.AppUpdateRequired)
                        {
                            // On update-required the flag is left as is, so a pending change is
                            // applied only after a later successful fetch or event.
                            await SystemMessageManager.DisplayUpdateRequired();
                        }
                        else
                        {
                            UpdateConfiguration();
                        }
                    });
                }
                catch (Exception exception)
                {
                    ServiceUtilities.Logging.LogError(exception);
                }
            });
        }

        #endregion

        #region Public Methods

        public async Task HandleBackNavigation()
        {
            try
            {
                // The handler is removed before the page is popped, so a configuration change
                // during the pop no longer reaches this instance.
                RemoteConfigurationManager.ConfigurationChanged -= ConfigurationChanged;

                await AppNavigation.PopCurrentPage();
            }
            catch (Exception exception)
            {
                ServiceUtilities.Logging.LogError(exception);
            }
        }

        public override void OnAppearing()
        {
            try
            {
                // The first appearance relies on InitialiseDataAsync; only later appearances start
                // a background fetch.
                if (!IsFirstLoad)
                {
                    FetchAndUpdateConfiguration();
                }

                base.OnAppearing();
            }
            catch (Exception exception)
            {
                ServiceUtilities.Logging.LogError(exception);
            }
        }

        #endregion

    }
}

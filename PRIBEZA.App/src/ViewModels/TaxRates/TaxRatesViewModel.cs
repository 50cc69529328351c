/*
 * Prepares the tax-rates entry page by choosing which bundled financial year's rates to show and
 * flagging when that choice may be out of date. InitialiseDataAsync guards with IsBusy and
 * delegates to Initialise. Initialise fetches remote configuration, stops on a required update,
 * picks the newest bundled year not later than the remotely configured latest year, and sets
 * IsConfigurationStale. The navigation commands push the residents, foreign residents and working
 * holiday maker pages with _financialYear and IsConfigurationStale. Before a successful
 * Initialise, those pages get year 0. IsEnabled applies the same year rule statically, without
 * fetching.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Common;
using static PRIBEZA.App.Common.Links;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Models;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Utilities;
using static PRIBEZA.App.Utilities.ServiceUtilities;
using PRIBEZA.App.Views.TaxRates;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.TaxRates
{
    public class TaxRatesViewModel : BaseViewModel<TaxRatesViewModel>
    {
        /// <summary>
        /// Stays 0 until Initialise succeeds.
        /// </summary>
        private int _financialYear;
        private bool _isConfigurationStale;
        /// <summary>
        /// Opens the under-18 rates link in the in-app browser. Failures are only logged.
        /// </summary>
        public Command NavigateToViewUnder18Command => new Command(async () => await HandleNavigateToViewUnder18Command());

        public TaxRatesViewModel(Func<AnalyticsContext> analyticsContext)
            : base(analyticsContext)
        {
        }

        private async Task HandleNavigateToViewUnder18Command()
        {
            try
            {
                AnalyticsUtilities.SendExternalNavigationEvent(AnalyticsContext, "View rates for under 18s");

                await AppNavigation.OpenInAppBrowser(Common.Links.PRIBEZA.RatesUnder18);
            }
            catch (Exception ex) 
            {
                Logging.LogError(ex);
            }
        }

        public ICommand NavigateToResidentsCommand => new Command(async () => await NavigateToResidents());

        public async Task NavigateToResidents()
        {
            try
            {
                // The view receives the year and the stale flag as they are at push time. Later
                // changes are not passed on.
                await AppNavigation.PushPage(new ResidentsView(_financialYear, IsConfigurationStale));
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        public ICommand NavigateToForeignResidentsCommand => new Command(async () => await NavigateToForeignResidents());

        public async Task NavigateToForeignResidents()
        {
            try
            {
                await AppNavigation.PushPage(new ForeignResidentsView(_financialYear, IsConfigurationStale));
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        public ICommand NavigateToWorkingHolidayMakersCommand => new Command(async () => await NavigateToWorkingHolidayMakers());

        public async Task NavigateToWorkingHolidayMakers()
        {
            try
            {
                await AppNavigation.PushPage(new WorkingHolidayMakersView(_financialYear, IsConfigurationStale));
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        public bool IsConfigurationStale
        {
            get => _isConfigurationStale;
            set
            {
                // Raises a change notification on every set, even when the value is unchanged.
                _isConfigurationStale = value;
                TriggerPropertyChanged(nameof(IsConfigurationStale));
            }
        }

        public override async Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None)
        {
            try
            {
                if (IsBusy)
                    return false;

                IsBusy = true;

                var result = await Initialise();

                // On a false result, Initialise has already hidden the overlay itself on each of
                // its false paths, so it is hidden here only on success.
                if (result)
                    await Dialog.HideProgressOverlay();

                return result;
            }
            catch (Exception ex)
            {
                await Dialog.HideProgressOverlay();
                await ErrorMessageManager.DisplayErrorMessage(ex, options);
                return false;
            }
            finally
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    IsBusy = false;
                    // DataStale is cleared after every attempt, including failed ones.
                    DataStale = false;
                });
            }
        }

        public async Task<bool> Initialise()
        {
            var fetchStatus = await RemoteConfigurationManager.Fetch(RemoteConfigurationFetchType.Default);

            if (RemoteConfigurationManager.AppUpdateRequired)
            {
                await Dialog.HideProgressOverlay();
                await SystemMessageManager.DisplayUpdateRequired();
                return false;
            }

            // The current year is used only to decide staleness below.
            var currentYear = DateUtilities.DateTime.Now.FinancialYear();
            var configuredYear = RemoteConfigurationManager.GetFinancialYear(RemoteConfigurationParameter.TaxRatesLatestYear);
            // These queries are lazy and are re-enumerated by each Any and Max call below.
            var years = PRIBEZA.App.Data.Rates.TaxRates.Select(x => (int) x.Year);
            var years2 = years.Where(x => x <= configuredYear);

            // This is empty when no bundled year is at or before the configured one. For example,
            // with bundled years 2023 and 2024 and a configured year of 2022, nothing qualifies.
            if (!years2.Any())
            {
                if (fetchStatus == FetchStatus.Offline)
                {
                    // Accepting the retry runs the whole method again, including a new fetch. Each
                    // retry adds another nested call.
                    var retry = await Dialog.ShowMessageDialog(Resx.MessageResources.MSG0172.GetMessage(), true);
                    if (retry)
                        return await Initialise();

                    await Dialog.HideProgressOverlay();
                    return false;
                }
                else
                {
                    await Dialog.HideProgressOverlay();
                    await Dialog.ShowMessageDialog(Resx.MessageResources.MSG0184.GetMessage(), true);
                    return false;
                }
            }

            // For example, with bundled years 2023, 2024 and 2025 and a configured year of 2024,
            // the page uses 2024.
            _financialYear = years2.Max();
            // The flag is true only when offline and a bundled year newer than the configured one
            // equals the current year. For example: offline, configured 2024, current 2025, 2025
            // bundled gives true. An online fetch never gives true.
            IsConfigurationStale = fetchStatus == FetchStatus.Offline && years.Any(x => x > configuredYear && x == currentYear);

            return true;
        }

        /// <summary>
        /// Uses whatever configuration is already held, with no fetch. Any exception is logged and
        /// treated as disabled.
        /// </summary>
        public static bool IsEnabled()
        {
            try
            {
                var configuredYear = RemoteConfigurationManager.GetFinancialYear(RemoteConfigurationParameter.TaxRatesLatestYear);
                return PRIBEZA.App.Data.Rates.TaxRates.Any(x => (int)x.Year <= configuredYear);
            }
            catch (Exception x) 
                 {
                Logging.LogError(x);
                return false;
            }
        }
    }
}

using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Common;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Services;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views.AgentDetails;

namespace PRIBEZA.App.ViewModels.TaxTimeLifeCycle
{
    /// <summary>
    /// VM for the How to Lodge screen
    /// </summary>
    public class HowToLodgeViewModel : BaseTaxTimeLifeCycleViewModel<HowToLodgeViewModel>
    {
        private bool _isAgentDetailsEnabled;
        private bool _canSeeClientLink;
        /// <summary>
        /// Marks a configuration change that arrived but is not yet shown; UpdateConfiguration
        /// applies it once and then clears the flag.
        /// </summary>
        private bool _configurationHasChanged;

        /// <summary>
        /// Command to handle opening my tax browser
        /// </summary>
        public IAsyncCommand PrepareNowCommand =>
            new AsyncCommand(async () => await HandlePrepareNowCommand());

        /// <summary>
        /// Constructor
        /// </summary>
        public HowToLodgeViewModel(
            Func<AnalyticsContext> analyticsContext,
            int financialYear) : base(analyticsContext, financialYear)
        {
            // Subscribe to events
            RemoteConfigurationManager.ConfigurationChanged += ConfigurationChanged;
        }

        /// <inheritdoc />
        public override void OnAppearing()
        {
            try
            {
                // Check if this isn't the first load then refresh the
                // remote configuration to get the latest status of features
                if (!IsFirstLoad)
                {
                    // The first load already fetches the configuration in InitialiseDataAsync, so
                    // a fetch here is only needed when the screen appears again.
                    FetchAndUpdateConfiguration();
                }

                base.OnAppearing();
            }
            catch (Exception exception)
            {
                // Handle exception
                ServiceUtilities.Logging.LogError(exception);
            }
        }

        /// <summary>
        /// Performs any updates then cached reference is released.
        /// </summary>
        public async Task HandleBackNavigation()
        {
            try
            {
                // Unsubscribe from events so that the view model is
                // no longer in memory following navigation
                RemoteConfigurationManager.ConfigurationChanged -= ConfigurationChanged;

                await AppNavigation.PopCurrentPage();
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        /// <inheritdoc />
        public override async Task<bool> InitialiseDataAsync(
            ICommand retryCommand = null,
            DataInitialisationOptions options = DataInitialisationOptions.None)
        {
            // Check if the view model is already busy
            if (IsBusy)
            {
                return false;
            }

            // Initialise the data for this view model
            try
            {
                // Set as busy
                IsBusy = true;

                // If the view model does not need any new data, return success
                if (!DataStale)
                {
                    return false;
                }

                // Check if there is an internet connection
                if (!options.SkipNetworkChecks())
                {
                    if (!HttpUtilities.IsConnected())
                    {
                        // Stale data is kept only when a retry command exists, so a later retry
                        // runs the fetch again.
                        DataStale = retryCommand != null;
                        IsBusy = false;

                        // Hide the loading indicator
                        await ServiceUtilities.Dialog.HideProgressOverlay();

                        // Alert the user to an offline status
                        await ErrorMessageManager.DisplayOfflineMessage(retryCommand ?? RefreshCommand, options);

                        // Return that data initialisation failed
                        return false;
                    }
                }

                // Data is no longer stale
                DataStale = false;

                // Then get the agent link data so that we know whether we show the agent link feature or not
                bool hasActiveClientLink = await HasActiveClientLink();
                // Set before the configuration fetch, so the client-link state is current even if
                // the fetch below throws.
                CanSeeClientLink = hasActiveClientLink;

                // Then fetch the remote configuration status to determine whether
                // published features should be shown or hidden
                await RemoteConfigurationManager.Fetch(RemoteConfigurationFetchType.Default);
                UpdateFeatureStatus();

                // Hide the progress overlay
                await ServiceUtilities.Dialog.HideProgressOverlay();

                // Return that data initialisation was a success
                return true;
            }
            catch (Exception exception)
            {
                // Hide the progress indicator
                await ServiceUtilities.Dialog.HideProgressOverlay();

                // Handle the exception
                await ErrorMessageManager.DisplayErrorMessage(exception, options);

                // Return that data initialisation failed
                return false;
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task<bool> HasActiveClientLink()
        {
            // Call service
            var clientLinkResponse = await ServiceUtilities.TaxTimeLifecycleServiceClient.GetClientLinkList();

            // Cache server time
            var serverTime = clientLinkResponse.GetHeaderDateConvertedToCanberraTime();

            // Deserialize and validate response. The existing "No links returned" message (40120) will be ignored.
            var clientLinkModel = await clientLinkResponse.DeserializeAndValidateResponseModel<GetClientLinkListResponseModel>(ValidationMode.IgnoreProcessMessages, new[] { "40120" });

            // A link with no end date falls back to DateTime.MaxValue and so counts as active.
            // An end date equal to today's server date still counts as active.
            return clientLinkModel.Response.ClientLinks.Any(x => x.ClientLinkEndDate.GetValueOrDefault(DateTime.MaxValue) >= serverTime.Date); // End date is inclusive so it's active right up until the end of it
        }

        #region Command Handlers

        /// <summary>
        /// Handles the business logic run when the Prepere and lodge now
        /// command is executed.
        /// </summary>
        private async Task HandlePrepareNowCommand()
        {
            try
            {
                // Send event
                AnalyticsUtilities.SendExternalNavigationEvent(AnalyticsContext, "Prepare and Lodge Tax Return");

                // Open link in the app, not the platform specific deep link
                await AppNavigation.OpenInAppBrowser(Links.PRIBEZA.OnlineServices.CreateMyTaxLink(FinancialYear));
            }
            catch (Exception exception)
            {
                // Log the exception
                ServiceUtilities.Logging.LogError(exception);
            }
        }

        /// <summary>
        /// Helper to UpdateConfiguration
        /// </summary>
        private void ConfigurationChanged(object sender, EventArgs e)
        {
            try
            {
                _configurationHasChanged = true;

                // If we can currently see this screen, update the configuration now
                // as we don't want to do that in the background as it's not required.
                var viewModel = AppNavigation.CurrentPage?.BindingContext;
                // When another page is showing, the change stays pending in
                // _configurationHasChanged and is applied from OnAppearing after the next fetch.
                if (viewModel is HowToLodgeViewModel)
                {
                    UpdateConfiguration();
                }
            }
            catch (Exception exception)
            {
                // Handle exception
                ServiceUtilities.Logging.LogError(exception);
            }
        }

        /// <summary>
        /// Refreshes the remote configuration and then updates 
        /// the settings in the view model.
        /// </summary>
        private void FetchAndUpdateConfiguration()
        {
            // Avoid refreshing the remote configuration on the UI thread
            _ = Task.Run(async () =>
            {
                // This fetch is not awaited, so any failure is logged here and never reaches the
                // caller.
                try
                {
                    // Fetch the remote configuration
                    await RemoteConfigurationManager.Fetch(RemoteConfigurationFetchType.Default);

                    // Update the properties
                    UpdateConfiguration();
                }
                catch (Exception exception)
                {
                    // Handle exception
                    ServiceUtilities.Logging.LogError(exception);
                }
            });
        }

        /// <summary>
        /// Updates the configuration properties if a change to them
        /// has been detected.
        /// </summary>
        private void UpdateConfiguration()
        {
            try
            {
                // If we haven't got a pending change, don't update anything
                if (!_configurationHasChanged)
                {
                    return;
                }

                // Reset pending change
                _configurationHasChanged = false;

                // Perform these operations on the UI thread
                ServiceUtilities.MainThread.BeginInvokeOnMainThread(() => UpdateFeatureStatus());
            }
            catch (Exception exception)
            {
                // Handle exception
                ServiceUtilities.Logging.LogError(exception);
            }
        }

        private void UpdateFeatureStatus()
        {
            try
            {
                // Any status other than Enabled, including unknown ones, hides agent details.
                IsAgentDetailsEnabled = 
                    RemoteConfigurationManager.GetFeatureStatus(RemoteConfigurationFeature.AgentDetails) == RemoteConfigurationFeatureStatus.Enabled;
            }
            catch (Exception exception)
            {
                // Handle exception
                ServiceUtilities.Logging.LogError(exception);
            }
        }

        public IAsyncCommand ViewAgentDetailsCommand =>
            new AsyncCommand(async () => await AppNavigation.PushPage(new AgentDetailsView()));

        public bool IsAgentDetailsEnabled
        {
            get => _isAgentDetailsEnabled;
            set
            {
                _isAgentDetailsEnabled = value;
                TriggerPropertyChanged(nameof(IsAgentDetailsEnabled));
            }
        }

        public bool CanSeeClientLink
        {
            get => _canSeeClientLink;
            set
            {
                _canSeeClientLink = value;
                TriggerPropertyChanged(nameof(CanSeeClientLink));
            }
        }
        #endregion
    }
}

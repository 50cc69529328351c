using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Common;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Services;
using PRIBEZA.App.Models.TaxTimeLifecycle;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Utilities;

namespace PRIBEZA.App.ViewModels.TaxTimeLifeCycle
{
    /// <summary>
    /// Employment Income ViewModel is used to display the employment income information 
    /// set by the tax time life cycle view model. This data relates to PRIBEZA's prefilling 
    /// to ensure accurate data is returned for each employer associated with the digital 
    /// service provider.
    /// </summary>
    public class EmploymentIncomeViewModel : BaseTaxTimeLifeCycleViewModel<EmploymentIncomeViewModel>
    {
        /// <summary>
        /// Called with a PrefillSummaryData only when at least one of the two sources was fetched
        /// from the service here, never for data passed in through the constructor.
        /// </summary>
        private readonly Action<PrefillSummaryData> _dataChangedHandler;
        /// <summary>
        /// Either list may arrive preloaded from the constructor; a null value is what makes
        /// GetEmploymentData fetch it from the service.
        /// </summary>
        private List<GetPaySumRecListResponseModel.PayrollSummaryRecordModel> _payrollSummaries;
        private List<IITRPrefillSummaryResponseModel.PrefillDataListViewModel> _prefillData;
        private ObservableCollection<EmploymentIncomeItem> _payrollSummariesDataList;
        private Message _alertNoEmploymentDataMessage;

        /// <summary>
        /// The command to handle employer notification actions.
        /// </summary>
        public IAsyncCommand IncomeStatementsCommand =>
            new AsyncCommand(async () => await HandleIncomeStatementsCommand());

        /// <summary>
        /// The collection of payroll summaries to display.
        /// </summary>
        public ObservableCollection<EmploymentIncomeItem> PayrollSummariesDataList
        {
            get => _payrollSummariesDataList;
            set
            {
                if (_payrollSummariesDataList != value)
                {
                    _payrollSummariesDataList = value;

                    TriggerPropertyChanged(nameof(PayrollSummariesDataList));
                    // DisplayEmploymentIncome is derived from this collection, so its change must
                    // be raised too or bindings to it keep the old value.
                    TriggerPropertyChanged(nameof(DisplayEmploymentIncome));
                }
            }
        }

        /// <summary>
        /// Display employment income if there is any employments available to display.
        /// </summary>
        public bool DisplayEmploymentIncome => PayrollSummariesDataList != null && PayrollSummariesDataList.Count > 0;

        /// <summary>
        /// Message that displays if no employment information is available
        /// </summary>
        public Message AlertNoEmploymentDataMessage
        {
            get => _alertNoEmploymentDataMessage;
            set
            {
                if (_alertNoEmploymentDataMessage != value)
                {
                    _alertNoEmploymentDataMessage = value;
                    TriggerPropertyChanged(nameof(AlertNoEmploymentDataMessage));
                }
            }
        }

        /// <inheritdoc />
        public EmploymentIncomeViewModel(
            Func<AnalyticsContext> analyticsContext,
            int financialYear,
            List<GetPaySumRecListResponseModel.PayrollSummaryRecordModel> payrollSummaries,
            List<IITRPrefillSummaryResponseModel.PrefillDataListViewModel> prefillData,
            Action<PrefillSummaryData> dataChangedHandler)
            : base(analyticsContext, financialYear)
        {
            // Set the page and the payroll summaries data
            _payrollSummaries = payrollSummaries;
            _prefillData = prefillData;
            _dataChangedHandler = dataChangedHandler;
        }

        /// <inheritdoc />
        public override async Task<bool> InitialiseDataAsync(
            ICommand retryCommand = null,
            DataInitialisationOptions options = DataInitialisationOptions.None)
        {
            // Check if the view model is already busy
            if (IsBusy)
                return false;

            // Initialise the data for this view model
            try
            {
                // Set as busy
                IsBusy = true;

                // If the view model does not need any new data, return success
                if (!DataStale)
                    return false;
                
                // Check if there is an internet connection
                if (!options.SkipNetworkChecks())
                {
                    if (!HttpUtilities.IsConnected())
                    {
                        // Stale data is kept only when a retry command exists, so a later retry
                        // runs the fetch again; with no retry command the screen is treated as
                        // loaded.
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
                
                // Get the payroll summary data from the service
                await GetEmploymentData(false);
                // Must run after GetEmploymentData, which fills both source lists that this step
                // reads.
                UpdateEmploymentData();
                
                // Hide the loading indicator
                await ServiceUtilities.Dialog.HideProgressOverlay();

                // Return that data initialisation was a success
                return true;
            }
            catch (Exception exception)
            {
                // Hide the loading indicator
                await ServiceUtilities.Dialog.HideProgressOverlay();

                // Handle the exception
                await ErrorMessageManager.DisplayErrorMessage(
                    exception,
                    options);

                // Return that data initialisation failed
                return false;
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task GetEmploymentData(bool refreshData)
        {
            // The reason tells the change handler whether this is a first load or a
            // pull-to-refresh.
            DataChangedReason dataChangedReason = refreshData ? DataChangedReason.DataRefreshed : DataChangedReason.DataInitialised;

            if (refreshData)
            {
                // Clearing both lists forces a fresh fetch of payroll and prefill data on refresh,
                // even when they were supplied at construction.
                _payrollSummaries = null;
                _prefillData = null;   
            }

            PrefillSummaryData data = new PrefillSummaryData
            {
                Reason = dataChangedReason
            };

            // If the payroll summaries where not retrieved from above
            if (_payrollSummaries == null)
            {
                // Get the payroll summaries from the service
                var response = await ServiceUtilities.TaxTimeLifecycleServiceClient.GetPayrollSummaries(FinancialYear);

                // Deserialize and validate the response model
                var responseModel = await response.DeserializeAndValidateResponseModel<GetPaySumRecListResponseModel>(ValidationMode.IgnoreProcessMessages); 

                // Set the payroll summaries
                _payrollSummaries = responseModel.Response.PayrollSummaryRecords;

                // Set the data to be saved and passed to notice of assessment
                data.PayrollSummaries = _payrollSummaries;
                // Server time is taken from the response's Date header; if prefill is also fetched
                // below, its time overwrites this one.
                data.ServerTime = response.GetHeaderDateConvertedToCanberraTime();
            }

            if (_prefillData == null)
            {
                // Get the prefill data for the current financial year
                var prefillSummaryResponse = await ServiceUtilities.TaxTimeLifecycleServiceClient.GetPrefillData(FinancialYear);

                // Deserialize and validate the prefilling response
                var prefillSummaryResponseModel = await prefillSummaryResponse.DeserializeAndValidateResponseModel<IITRPrefillSummaryResponseModel>(ValidationMode.IgnoreProcessMessages);

                _prefillData = prefillSummaryResponseModel.Response.PrefillDataList;
                data.PrefillData = _prefillData;
                data.ServerTime = prefillSummaryResponse.GetHeaderDateConvertedToCanberraTime();
            }
            
            // Nothing is reported when both lists were supplied up front, because no new data was
            // fetched.
            if (data.PayrollSummaries != null || data.PrefillData != null)
            {
                // Invokes the action affixed at creation
                _dataChangedHandler?.Invoke(data);
            }
        }

        /// <summary>
        /// Updates employment data and prepares messages for display.
        /// </summary>
        private void UpdateEmploymentData()
        {
            // This query is deferred and is enumerated twice below; each pass creates new items,
            // so Except relies on EmploymentIncomeItem equality rather than on reference identity.
            var allEmploymentIncome =
                _payrollSummaries.Select(x => new EmploymentIncomeItem(x));
            
            // Only prefill records named "Payment Summary" count as employment income; Distinct
            // removes repeats through EmploymentIncomeItem equality.
            var allPrefillItems =
                _prefillData.Where(x => x.PrefillName == "Payment Summary").Select(x => new EmploymentIncomeItem(x)).Distinct(); // Some records are duplicated in prefill response

            List<EmploymentIncomeItem> finalPayrollSummariesData = new List<EmploymentIncomeItem>();
            
            finalPayrollSummariesData.AddRange(allEmploymentIncome);
            // Payroll records take precedence, and a prefill item is added only when it matches no
            // payroll item. For example, with payroll A, B and prefill B, C, the list becomes A,
            // B, C.
            finalPayrollSummariesData.AddRange(allPrefillItems.Except(allEmploymentIncome));

            // An empty list shows MSG0201; any item with status "Not tax ready" shows MSG0202;
            // otherwise the alert is cleared.
            if (!finalPayrollSummariesData.Any())
            {
                AlertNoEmploymentDataMessage = MessageResources.MSG0201.GetMessage();
            }
            else if (finalPayrollSummariesData.Any(x => x.StatusText == "Not tax ready"))
            {
                AlertNoEmploymentDataMessage = MessageResources.MSG0202.GetMessage();
            }
            else
            {
                AlertNoEmploymentDataMessage = null;
            }
            
            // Assign the payroll summaries to the collection 
            PayrollSummariesDataList = new ObservableCollection<EmploymentIncomeItem>(
                finalPayrollSummariesData.OrderBy(x => x.StatusText).ThenBy(x => x.Name));
        }

        /// <inheritdoc />
        protected override async Task HandlePullToRefresh()
        {
            try
            {
                // If the pull request was a refresh command, get the payroll summary records
                if (IsRefreshing)
                {
                    // Keeps the pull-to-refresh spinner on screen for at least a second before the
                    // fetch starts.
                    await Task.Delay(1000);

                    // Send refresh analytics
                    AnalyticsUtilities.SendPullToRefreshEvent(AnalyticsContext);
                }

                // Check if there is an internet connection
                if (!HttpUtilities.IsConnected())
                {
                    // Finish the refresh engagement
                    IsRefreshing = false;

                    // Alert the user to an offline status
                    await ErrorMessageManager.DisplayOfflineMessage(RefreshCommand, true);

                    // Unable to fetch client link data
                    return;
                }

                // If we are not refreshing the page, display a progress modal instead
                if (!IsRefreshing)
                {
                    // A pull gesture already shows its own spinner, so the overlay is used only
                    // for a refresh that did not come from a pull.
                    ServiceUtilities.Dialog.ShowLoadingOverlay();
                }

                // Run the following on a new thread
                await Task.Run(async () =>
                {
                    // The fetch and the property updates run on a thread-pool thread, so the
                    // property-changed notifications are raised from that thread as well.
                    await GetEmploymentData(true);
                    UpdateEmploymentData();

                    // Send screen view event
                    AnalyticsUtilities.SendScreenViewEvent(AnalyticsContext);

                    // Finish the refresh engagement
                    IsRefreshing = false;

                    // Hide the progress indicator
                    await ServiceUtilities.Dialog.HideProgressOverlay();
                });
            }
            catch (Exception ex)
            {
                // Finish the refresh engagement
                IsRefreshing = false;

                // Hide the progress indicator
                await ServiceUtilities.Dialog.HideProgressOverlay();

                // Handle the error message
                await ErrorMessageManager.DisplayErrorMessage(ex, true);
            }
        }

        /// <summary>
        /// Handles the business logic to navigate a the user to their
        /// PRIBEZA's income statements.
        /// </summary>
        private async Task HandleIncomeStatementsCommand()
        {
            try
            {
                // Avoid navigation if currently refreshing
                if (IsRefreshing)
                {
                    // Ignores the tap while a refresh is in progress, so the user does not leave
                    // the screen mid-update.
                    return;
                }

                // Send event
                AnalyticsUtilities.SendExternalNavigationEvent(AnalyticsContext, "View Income Statements");

                // Open link in the app
                await AppNavigation.OpenInAppBrowser(Links.PRIBEZA.OnlineServices.IncomeStatements);
            }
            catch (Exception exception)
            {
                // Log the exception
                ServiceUtilities.Logging.LogError(exception);
            }
        }
    }
}

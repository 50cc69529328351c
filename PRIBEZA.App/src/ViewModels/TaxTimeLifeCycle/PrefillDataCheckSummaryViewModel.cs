/*
 * Drives a summary screen that checks, for one financial year, whether employment and other
 * prefill information is available and whether the tax return can be prepared yet. Loading goes
 * through InitialiseDataAsync or a pull-to-refresh, and both end in CheckPrefillData. That method
 * fetches payroll summaries first and fetches prefill data only when there are none, caching both
 * lists in fields. The cached lists are handed to detail pages, which report changes back through
 * the OnDataChanged callback. The status text and lodge button style are bindable properties
 * derived from the cached data and the server time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Common;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Managers.TaxTimeLifecycle;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Services;
using PRIBEZA.App.Models.TaxTimeLifecycle;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views.TaxTimeLifeCycle;

namespace PRIBEZA.App.ViewModels.TaxTimeLifeCycle
{
    /// <summary>
    /// Row model for one item of other prefill information. Two items are equal when both Name and
    /// Value match, so items can be compared or de-duplicated by content.
    /// </summary>
    public class OtherPrefillInformationItem : IEquatable<OtherPrefillInformationItem>
    {
        public OtherPrefillInformationItem(IITRPrefillSummaryResponseModel.PrefillDataListViewModel prefillDataListViewModel)
        {
            Name = prefillDataListViewModel.PrefillName;
            // Null, empty or whitespace-only text falls back to the fixed wording, so a
            // constructed item never has a blank Value.
            Value = !string.IsNullOrWhiteSpace(prefillDataListViewModel.PrefillValueText)
                ? prefillDataListViewModel.PrefillValueText
                : "Other record found";
        }

        public string Name { get; set; }

        public string Value { get; set; }

        public bool Equals(OtherPrefillInformationItem item)
        {
            if (item == null)
            {
                return false;
            }
            return this.Name == item.Name && this.Value == item.Value;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as OtherPrefillInformationItem);
        }

        /// <summary>
        /// Hashes the same two fields that Equals compares, so equal items always produce the same
        /// hash.
        /// </summary>
        public override int GetHashCode()
        {
            return (Name, Value).GetHashCode();
        }
    }

    public class PrefillDataCheckSummaryViewModel : BaseTaxTimeLifeCycleViewModel<PrefillDataCheckSummaryViewModel>
    {
        /// <summary>
        /// Set once at construction and forwarded to the lodgement status lookup on each
        /// pull-to-refresh.
        /// </summary>
        readonly bool _hasSeenNonLodgmentAdvice;
        /// <summary>
        /// Read from the header of whichever service response was fetched most recently, or taken
        /// from OnDataChanged. It is left unchanged when both lists come from the cache.
        /// </summary>
        DateTime _serverTime;

        /// <summary>
        /// Cached lists shared with the detail pages. Null means not yet fetched, which is how
        /// CheckPrefillData decides whether to call the service.
        /// </summary>
        List<GetPaySumRecListResponseModel.PayrollSummaryRecordModel> _payrollSummaries;
        List<IITRPrefillSummaryResponseModel.PrefillDataListViewModel> _prefillData;

        bool _canPrepareTaxReturn;

        ButtonStyle _lodgeButtonStyle;

        string _employmentIncomStatus;

        public PrefillDataCheckSummaryViewModel(Func<AnalyticsContext> analyticsContext, int financialYear, bool hasSeenNonLodgmentAdvice) :
            base(analyticsContext, financialYear)
        {
            _hasSeenNonLodgmentAdvice = hasSeenNonLodgmentAdvice;
        }

        public override async Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None)
        {
            // Returns early while another load is running, so overlapping calls do not fetch
            // twice.
            if (IsBusy)
            {
                return false;
            }

            try
            {
                IsBusy = true;

                // Nothing to load when the data is fresh, and the finally block still clears
                // IsBusy.
                if (!DataStale)
                {
                    return false;
                }

                if (!options.SkipNetworkChecks())
                {
                    if (!HttpUtilities.IsConnected())
                    {
                        // With a retry command, the data stays stale so that a later load fetches
                        // again. Without one, the stale flag is cleared. IsBusy is reset before
                        // the message is awaited instead of waiting for the finally block.
                        DataStale = retryCommand != null;
                        IsBusy = false;
                        await ServiceUtilities.Dialog.HideProgressOverlay();
                        await ErrorMessageManager.DisplayOfflineMessage(retryCommand ?? RefreshCommand, options);
                        return false;
                    }
                }

                // Cleared before fetching. If the fetch throws, the data stays marked fresh, and
                // later calls return early until something marks it stale again.
                DataStale = false;
                await CheckPrefillData(false);
                await ServiceUtilities.Dialog.HideProgressOverlay();
                return true;
            }
            catch (Exception ex)
            {
                await ServiceUtilities.Dialog.HideProgressOverlay();
                await ErrorMessageManager.DisplayErrorMessage(ex, options);
                return false;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// With refreshData true, both caches are discarded and fetched again. With false, only the
        /// lists that are missing are fetched.
        /// </summary>
        async Task CheckPrefillData(bool refreshData)
        {
            if (refreshData)
            {
                _payrollSummaries = null;
                _prefillData = null;
            }

            if (_payrollSummaries == null)
            {
                var response = await ServiceUtilities.TaxTimeLifecycleServiceClient.GetPayrollSummaries(FinancialYear);
                var model = await response.DeserializeAndValidateResponseModel<GetPaySumRecListResponseModel>();
                _serverTime = response.GetHeaderDateConvertedToCanberraTime();
                _payrollSummaries = model.Response.PayrollSummaryRecords;
            }

            // Payroll summaries take priority. Prefill data is fetched only when there are none,
            // so _prefillData can stay null while summaries exist.
            if (_payrollSummaries.Any())
            {
                // A single record with status code 1 or 5 sets the not-finalised status for the
                // whole list, whatever the other records hold.
                if (_payrollSummaries.Any(x => x.CoreProcessingTransactionStatusCode != null && (x.CoreProcessingTransactionStatusCode == 1 || x.CoreProcessingTransactionStatusCode == 5)))
                {
                    EmploymentIncomeStatus = "Your payer has not finalised your information";
                }
                else
                {
                    EmploymentIncomeStatus = "Information is ready";
                }
            }
            else
            {
                if (_prefillData == null || refreshData)
                {
                    var response = await ServiceUtilities.TaxTimeLifecycleServiceClient.GetPrefillData(FinancialYear);
                    var model = await response.DeserializeAndValidateResponseModel<IITRPrefillSummaryResponseModel>();
                    _serverTime = response.GetHeaderDateConvertedToCanberraTime();
                    _prefillData = model.Response.PrefillDataList;
                }

                // When there are no payroll records, a prefill entry named exactly "Payment
                // Summary" counts as ready employment information.
                if (_prefillData.Any(x => x.PrefillName == "Payment Summary"))
                {
                    EmploymentIncomeStatus = "Information is ready";
                }
                else
                {
                    EmploymentIncomeStatus = "No information has been reported";
                }
            }

            // Uses the server's date, not the device clock. The comparison is strict, so the sixth
            // of July of the FinancialYear value gives false and the seventh gives true.
            _canPrepareTaxReturn = _serverTime.Date > new DateTime(FinancialYear, 7, 6);
            LodgeButtonStyle = _canPrepareTaxReturn ? ButtonStyle.Primary : ButtonStyle.Secondary;
        }

        protected override async Task HandlePullToRefresh()
        {
            try
            {
                if (IsRefreshing)
                {
                    // Allow enough time for the Refreshing animation to be shown
                    await Task.Delay(1000);
                    AnalyticsUtilities.SendPullToRefreshEvent(AnalyticsContext);
                }

                if (!HttpUtilities.IsConnected())
                {
                    IsRefreshing = false;
                    await ErrorMessageManager.DisplayOfflineMessage(RefreshCommand, true);
                    return;
                }

                // The loading overlay is shown only when the refresh spinner isn't already
                // running, so two indicators never show at once.
                if (!IsRefreshing)
                {
                    ServiceUtilities.Dialog.ShowLoadingOverlay();
                }

                // The work runs on a background thread, and the page push inside it is marshalled
                // back to the main thread.
                await Task.Run(async () =>
                {
                    var result = await TaxTimeLifecycleManager.GetLodgementStatus(FinancialYear, _hasSeenNonLodgmentAdvice);
                    // Any status other than LodgementExpected can replace this screen. The target
                    // page is created and initialised with network checks skipped, because
                    // connectivity was just confirmed. The page is pushed only if initialisation
                    // succeeded, and the return below skips the prefill refresh either way.
                    if (result.Value != Status.LodgementExpected)
                    {
                        var page = result.Page?.Invoke();
                        if (page != null)
                        {
                            var success = true;
                            if (page is IDataInitialisation dataInitialisationModel)
                            {
                                success = await dataInitialisationModel.InitialiseDataAsync(options: DataInitialisationOptions.PopToRoot | DataInitialisationOptions.SkipNetworkChecks);
                            }
                            if (success)
                            {
                                ServiceUtilities.MainThread.BeginInvokeOnMainThread(async () =>
                                {
                                    await ServiceUtilities.Dialog.HideProgressOverlay();
                                    await AppNavigation.PushPage(page, true, false, true);
                                });
                            }
                            return;
                        }
                    }

                    // No replacement page, so the screen stays and both lists are fetched again
                    // from the service.
                    await CheckPrefillData(true);
                    IsRefreshing = false;
                    await ServiceUtilities.Dialog.HideProgressOverlay();
                });
            }
            catch (Exception ex)
            {
                IsRefreshing = false;
                await ServiceUtilities.Dialog.HideProgressOverlay();
                await ErrorMessageManager.DisplayErrorMessage(ex, true);
            }
        }

        /// <summary>
        /// Callback handed to the detail pages so that their changes flow back into this view
        /// model's caches and server time.
        /// </summary>
        void OnDataChanged(PrefillSummaryData data)
        {
            try
            {
                _serverTime = data.ServerTime;
                // A detail page's first load keeps the current lists wherever the new ones are
                // null. A refresh replaces both, null included, and marks the data stale so the
                // next load fetches again.
                if (data.Reason == DataChangedReason.DataInitialised)
                {
                    if (data.PayrollSummaries != null)
                    {
                        _payrollSummaries = data.PayrollSummaries;
                    }

                    if (data.PrefillData != null)
                    {
                        _prefillData = data.PrefillData;
                    }
                }
                else
                {
                    _payrollSummaries = data.PayrollSummaries;
                    _prefillData = data.PrefillData;
                    DataStale = true;
                }
            }
            catch (Exception ex)
            {
                // Failures here are logged and not shown to the user.
                ServiceUtilities.Logging.LogError(ex, false);
            }
        }

        async Task HandlePrepareCommand()
        {
            // Ignored while a refresh is running.
            if (IsRefreshing)
            {
                return;
            }

            // Before the allowed date, a wait page is shown modally instead of the lodging
            // guidance page.
            if (_canPrepareTaxReturn)
            {
                await AppNavigation.PushPage(new HowToLodgeView(FinancialYear));
            }
            else
            {
                await AppNavigation.PushModal(new WaitView(FinancialYear));
            }
        }

        /// <summary>
        /// Each read builds a new command object, so every binding that reads the property gets its
        /// own instance.
        /// </summary>
        public IAsyncCommand PrepareCommand
        {
            get
            {
                return new AsyncCommand(async () =>
                {
                    await HandlePrepareCommand();
                });
            }
        }

        public IAsyncCommand CheckEmploymentIncomeCommand
        {
            get
            {
                return new AsyncCommand(async () =>
                {
                    // Passes the cached lists as they stand, which may still be null, together
                    // with OnDataChanged so the page can send updates back.
                    var model = new EmploymentIncomeView(FinancialYear, _payrollSummaries, _prefillData, OnDataChanged);
                    await AppNavigation.PushPage(model);
                });
            }
        }

        public IAsyncCommand CheckOtherPrefillInformationCommand
        {
            get
            {
                return new AsyncCommand(async () =>
                {
                    // Only the prefill list is passed. It can be null when payroll summaries
                    // existed, because prefill data is not fetched in that case.
                    var model = new OtherPrefillInformationView(FinancialYear, _prefillData, OnDataChanged);
                    await AppNavigation.PushPage(model);
                });
            }
        }

        public ButtonStyle LodgeButtonStyle
        {
            get
            {
                return _lodgeButtonStyle;
            }
            set
            {
                // Notifies bindings only when the value actually changes, which avoids redundant
                // UI updates.
                if (_lodgeButtonStyle != value)
                {
                    _lodgeButtonStyle = value;
                    TriggerPropertyChanged(nameof(LodgeButtonStyle));
                }
            }
        }

        public string EmploymentIncomeStatus
        {
            get
            {
                return _employmentIncomStatus;
            }
            set
            {
                // Same change-only notification as LodgeButtonStyle, so setting the same status
                // text again triggers no update.
                if (_employmentIncomStatus != value)
                {
                    _employmentIncomStatus = value;
                    TriggerPropertyChanged(nameof(EmploymentIncomeStatus));
                }
            }
        }
    }
}

/*
 * Loads prefill data for a financial year and sorts every entry except "Payment Summary" into six
 * bindable lists by item name, plus a flag for whether any were found. Entries can arrive through
 * the constructor, and InitialiseDataAsync then fetches from the service only when none were
 * given, while pull-to-refresh always drops the cached entries and refetches. Whenever data is
 * fetched, the owner is told through the data-changed callback with the reason, the entries and
 * the server time. GetPrefillData fills the _prefillData field and UpdatePrefillData reads it, so
 * they must run in that order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Services;
using PRIBEZA.App.Models.TaxTimeLifecycle;
using PRIBEZA.App.Utilities;
using static PRIBEZA.App.Models.Services.IITRPrefillSummaryResponseModel;
using static System.String;

namespace PRIBEZA.App.ViewModels.TaxTimeLifeCycle
{
    public class OtherPrefillInformationViewModel : BaseTaxTimeLifeCycleViewModel<OtherPrefillInformationViewModel>
    {
        /// <summary>
        /// Optional callback; when null, fetched data is simply not reported.
        /// </summary>
        private readonly Action<PrefillSummaryData> _dataChangedHandler;

        /// <summary>
        /// Cached prefill entries; null means they must be fetched, and a refresh sets it to null
        /// on purpose.
        /// </summary>
        private List<PrefillDataListViewModel> _prefillData;
        private ObservableCollection<OtherPrefillInformationItem> _governmentDataList;
        private ObservableCollection<OtherPrefillInformationItem> _interestDataList;
        private ObservableCollection<OtherPrefillInformationItem> _dividendsDataList;
        private ObservableCollection<OtherPrefillInformationItem> _healthInsuranceDataList;
        private ObservableCollection<OtherPrefillInformationItem> _employeeShareSchemeDataList;
        private ObservableCollection<OtherPrefillInformationItem> _managedFundDistributionDataList;
        private bool _hasReportedInformation;

        public OtherPrefillInformationViewModel(Func<AnalyticsContext> analyticsContext, int financialYear, List<PrefillDataListViewModel> prefillData, Action<PrefillSummaryData> dataChangedHandler)
            : base(analyticsContext, financialYear)
        {
            _prefillData = prefillData;
            _dataChangedHandler = dataChangedHandler;
        }

        public override async Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None)
        {
            // A load already in progress makes this return false at once, so overlapping calls do
            // not fetch twice.
            if (IsBusy) return false;

            try
            {
                IsBusy = true;

                // When data is not stale, nothing is reloaded and false is returned; the finally
                // block still clears IsBusy.
                if (!DataStale)
                    return false;

                if (!options.SkipNetworkChecks())
                {
                    var networkAccess = HttpUtilities.IsConnected();
                    if (!networkAccess)
                    {
                        // Offline with a retry command, the data stays stale so the retry reloads
                        // it; with none it is marked not stale. The offline message falls back to
                        // RefreshCommand when retryCommand is null.
                        DataStale = retryCommand != null;
                        IsBusy = false;
                        await ServiceUtilities.Dialog.HideProgressOverlay().ConfigureAwait(true);
                        await ErrorMessageManager.DisplayOfflineMessage(retryCommand ?? RefreshCommand, options).ConfigureAwait(true);
                        return false;
                    }
                }

                // Cleared before the fetch; if the fetch throws, the catch shows the error and
                // DataStale stays false.
                DataStale = false; 

                // Passing false lets entries supplied to the constructor be reused instead of
                // fetched.
                await GetPrefillData(false);
                UpdatePrefillData();

                await ServiceUtilities.Dialog.HideProgressOverlay().ConfigureAwait(true);

                return true;
            }
            catch (Exception ex)
            {
                await ServiceUtilities.Dialog.HideProgressOverlay().ConfigureAwait(true);
                await ErrorMessageManager.DisplayErrorMessage(ex, options).ConfigureAwait(true);
                return false;
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task GetPrefillData(bool refreshData)
        {
            // The reason sent to the callback separates a refresh (true) from a first load
            // (false).
            var reason = refreshData ? DataChangedReason.DataRefreshed : DataChangedReason.DataInitialised; 

            if (refreshData)
                _prefillData = null;

            // Example: built with a non-null list and called with false, no request is made and
            // the callback is not invoked; called with true, the list is dropped and refetched
            // every time.
            if (_prefillData == null)
            {
                var response = await ServiceUtilities.TaxTimeLifecycleServiceClient.GetPrefillData(FinancialYear).ConfigureAwait(true);
                // Process messages in the response are ignored during validation.
                var result = await response.DeserializeAndValidateResponseModel<IITRPrefillSummaryResponseModel>(ValidationMode.IgnoreProcessMessages);
                _prefillData = result.Response.PrefillDataList;
                // ServerTime comes from the response's Date header via
                // GetHeaderDateConvertedToCanberraTime.
                _dataChangedHandler?.Invoke(new PrefillSummaryData { Reason = reason, PrefillData = _prefillData, ServerTime = response.GetHeaderDateConvertedToCanberraTime() });
            }
        }

        private void UpdatePrefillData()
        {
            // Deferred query: entries named "Payment Summary" are left out and each other entry is
            // wrapped in an OtherPrefillInformationItem.
            var list = _prefillData.Where(x => x.PrefillName != "Payment Summary").Select(x => new OtherPrefillInformationItem(x));
            // Distinct uses the item type's equality; because the query is deferred, the Any call
            // and each Where below run it again.
            var otherPrefillList = list.Distinct();
            
            // With no items, every list is replaced by a new empty collection, so bindings never
            // keep items from an earlier load.
            HasReportedInformation = otherPrefillList.Any();
            if (HasReportedInformation)
            {
                // Each name goes to one list, except that "Dividends" and "FSI" share one list and
                // "UTD" and "AMT" share another; any other name lands in no list. Example: items
                // named GOVT, FSI and ABC give one government item and one dividends item, ABC is
                // dropped, yet HasReportedInformation is true.
                GovernmentDataList = new ObservableCollection<OtherPrefillInformationItem>(otherPrefillList.Where(x => x.Name == "GOVT"));
                InterestDataList = new ObservableCollection<OtherPrefillInformationItem>(otherPrefillList.Where(x => x.Name == "Interest"));
                DividendsDataList = new ObservableCollection<OtherPrefillInformationItem>(otherPrefillList.Where(x => x.Name == "Dividends" || x.Name == "FSI"));
                HealthInsuranceDataList = new ObservableCollection<OtherPrefillInformationItem>(otherPrefillList.Where(x => x.Name == "Health"));
                EmployeeShareSchemeDataList = new ObservableCollection<OtherPrefillInformationItem>(otherPrefillList.Where(x => x.Name == "ESS"));
                ManagedFundDistributionDataList = new ObservableCollection<OtherPrefillInformationItem>(otherPrefillList.Where(x => x.Name == "UTD" || x.Name == "AMT"));
            }
            else
            {
                GovernmentDataList = new ObservableCollection<OtherPrefillInformationItem>();
                InterestDataList = new ObservableCollection<OtherPrefillInformationItem>();
                DividendsDataList = new ObservableCollection<OtherPrefillInformationItem>();
                HealthInsuranceDataList = new ObservableCollection<OtherPrefillInformationItem>();
                EmployeeShareSchemeDataList = new ObservableCollection<OtherPrefillInformationItem>();
                ManagedFundDistributionDataList = new ObservableCollection<OtherPrefillInformationItem>();
            }
        }

        protected override async Task HandlePullToRefresh()
        {
            try
            {
                // During a pull gesture, it waits one second and then records a pull-to-refresh
                // analytics event before reloading.
                if (IsRefreshing)
                {
                    await Task.Delay(1000);
                    AnalyticsUtilities.SendPullToRefreshEvent(AnalyticsContext);
                }

                // When offline, refreshing stops and the offline message offers RefreshCommand as
                // the retry.
                var networkAccess = HttpUtilities.IsConnected();
                if (!networkAccess)
                {
                    IsRefreshing = false;
                    await ErrorMessageManager.DisplayOfflineMessage(RefreshCommand, true);
                    return;
                }

                // The loading overlay is shown only when IsRefreshing is false.
                if (!IsRefreshing)
                    ServiceUtilities.Dialog.ShowLoadingOverlay();

                // The fetch and list rebuild run inside Task.Run and are awaited, so their
                // failures reach the catch below. IsRefreshing is cleared and the overlay hidden
                // only after both succeed.
                await Task.Run(async () =>
                {
                    await GetPrefillData(true).ConfigureAwait(true);
                    UpdatePrefillData();
                    AnalyticsUtilities.SendScreenViewEvent(AnalyticsContext);
                    IsRefreshing = false;
                    await ServiceUtilities.Dialog.HideProgressOverlay().ConfigureAwait(true);
                });
            }
            catch (Exception ex)
            {
                // On any failure, refreshing stops, the overlay is hidden and the error message is
                // shown.
                IsRefreshing = false;
                await ServiceUtilities.Dialog.HideProgressOverlay().ConfigureAwait(true);
                await ErrorMessageManager.DisplayErrorMessage(ex, true);
            }
        }

        /// <summary>
        /// Each list setter raises a change notification only when a different collection instance
        /// is assigned; UpdatePrefillData always assigns new instances, so every rebuild notifies.
        /// </summary>
        public ObservableCollection<OtherPrefillInformationItem> GovernmentDataList
        {
            get => _governmentDataList;
            set
            {
                if (_governmentDataList != value)
                {
                    _governmentDataList = value;
                    TriggerPropertyChanged(nameof(GovernmentDataList));
                }
            }
        }

        public ObservableCollection<OtherPrefillInformationItem> InterestDataList
        {
            get => _interestDataList;
            set
            {
                if (_interestDataList != value)
                {
                    _interestDataList = value;
                    TriggerPropertyChanged(nameof(InterestDataList));
                }
            }
        }

        public ObservableCollection<OtherPrefillInformationItem> DividendsDataList
        {
            get => _dividendsDataList;
            set
            {
                if (_dividendsDataList != value)
                {
                    _dividendsDataList = value;
                    TriggerPropertyChanged(nameof(DividendsDataList));
                }
            }
        }

        public ObservableCollection<OtherPrefillInformationItem> HealthInsuranceDataList
        {
            get => _healthInsuranceDataList;
            set
            {
                if (_healthInsuranceDataList != value)
                {
                    _healthInsuranceDataList = value;
                    TriggerPropertyChanged(nameof(HealthInsuranceDataList));
                }
            }
        }

        public ObservableCollection<OtherPrefillInformationItem> EmployeeShareSchemeDataList
        {
            get => _employeeShareSchemeDataList;
            set
            {
                if (_employeeShareSchemeDataList != value)
                {
                    _employeeShareSchemeDataList = value;
                    TriggerPropertyChanged(nameof(EmployeeShareSchemeDataList));
                }
            }
        }

        public ObservableCollection<OtherPrefillInformationItem> ManagedFundDistributionDataList
        {
            get => _managedFundDistributionDataList;
            set
            {
                if (_managedFundDistributionDataList != value)
                {
                    _managedFundDistributionDataList = value;
                    TriggerPropertyChanged(nameof(ManagedFundDistributionDataList));
                }
            }
        }

        /// <summary>
        /// True when at least one item other than "Payment Summary" exists; set before the lists
        /// are rebuilt.
        /// </summary>
        public bool HasReportedInformation
        {
            get => _hasReportedInformation;
            set
            {
                if (_hasReportedInformation != value)
                {
                    _hasReportedInformation = value;
                    TriggerPropertyChanged(nameof(HasReportedInformation));
                }
            }
        }
    }
}

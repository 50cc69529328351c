/*
 * Loads the user's account summaries and balance summaries page by page, then the roles of
 * accounts with type code 400, and sorts the results into the typed lists the page binds to.
 * InitialiseDataAsync hands out one shared task kept in _loading under _loadLock, so callers
 * during a load await the same load. RefreshCommand clears that task and marks the data stale
 * before loading again. An offline or failed load clears the task so the next call starts afresh,
 * while a successful one keeps it. Each item gets a view command that opens its options pop-up,
 * and that pop-up's callback runs the refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Services;
using PRIBEZA.App.ServiceClient.Interfaces;
using PRIBEZA.App.Services;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views.Accounts;

namespace PRIBEZA.App.ViewModels.Accounts
{
    /// <summary>
    /// The signed-in user's accounts and their balances, grouped by account type and listed in
    /// each group's order.
    /// </summary>
    public class LandingViewModel : BaseViewModel<LandingViewModel>
    {
        /// <summary>
        /// Guards _loading, which holds the task of the load under way or of the last successful
        /// load.
        /// </summary>
        private readonly object _loadLock = new object();
        private Task<bool> _loading;

        public LandingViewModel(Func<AnalyticsContext> analyticsContext) : base(analyticsContext)
        {
            RefreshCommand = new AsyncCommand(async () =>
            {
                lock (_loadLock)
                {
                    // Clearing the kept task and setting DataStale together makes the next
                    // InitialiseDataAsync start a new LoadAsync, and lets that load pass its
                    // DataStale check instead of returning true at once.
                    _loading = null;
                    DataStale = true;
                }
                await InitialiseDataAsync();
            });
        }

        public List<AccountItem> TaxAccounts { get; private set; } = new List<AccountItem>();

        public List<AccountItem> CriticalResponseAccounts { get; private set; } = new List<AccountItem>();

        public List<AccountItem> SuperGuaranteeAccounts { get; private set; } = new List<AccountItem>();

        public List<AccountItem> ExciseAccounts { get; private set; } = new List<AccountItem>();

        public List<AccountItem> ResourceRentAccounts { get; private set; } = new List<AccountItem>();

        public List<AccountItem> OverpaidSuperAccounts { get; private set; } = new List<AccountItem>();

        public List<AccountItem> LoanAccounts { get; private set; } = new List<AccountItem>();

        public bool HasAccounts { get; set; }

        /// <summary>
        /// Loads the accounts again, as after returning from a payment.
        /// </summary>
        public IAsyncCommand RefreshCommand { get; }

        /// <summary>
        /// Starts loading the accounts as soon as the page is built.
        /// </summary>
        public void OnPageLoaded()
        {
            // The task is not awaited; LoadAsync catches its own exceptions and shows their
            // messages.
            InitialiseDataAsync();
        }

        /// <summary>
        /// One load runs at a time: a caller during a load waits for that load.
        /// </summary>
        public override Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None)
        {
            lock (_loadLock)
            {
                // A kept task is returned whether it is finished or not, so after a successful
                // load later calls get true without a new request until RefreshCommand clears it.
                return _loading ?? (_loading = LoadAsync(retryCommand, options));
            }
        }

        private async Task<bool> LoadAsync(ICommand retryCommand, DataInitialisationOptions options)
        {
            try
            {
                // Reached when a refresh has not marked the data stale, so nothing is requested.
                if (!DataStale)
                {
                    return true;
                }

                if (!options.SkipNetworkChecks() && !HttpUtilities.IsConnected())
                {
                    await ServiceUtilities.Dialog.HideProgressOverlay();
                    // Without a retry command the offline message retries through RefreshCommand,
                    // which also clears the kept task.
                    await ErrorMessageManager.DisplayOfflineMessage(retryCommand ?? RefreshCommand, options);
                    // Clearing the task lets the next call try again instead of receiving this
                    // false result.
                    _loading = null;
                    return false;
                }

                var client = ServiceContainer.Resolve<IAccountsServiceClient>();
                var accounts = new List<GetAccountListSummary3ResponseModel.AccountSummaryDetailModel>();
                var dueAmounts = new Dictionary<string, decimal?>();

                // Both lists come in pages: the next page starts after the records received so far.
                int recordStartNumber = 1;
                GetAccountListSummary3ResponseModel summaries;
                do
                {
                    // Paging example: with 50 records a page and RecordTotalCount 120, pages start
                    // at 1, 51 and 101; after the third the start is 151, past 120, and the loop
                    // ends. A zero or null count, or a null Pagination, stops the loop after the
                    // current page.
                    var response = await client.GetAccountSummaries(recordStartNumber);
                    summaries = (await response.DeserializeAndValidateResponseModel<GetAccountListSummary3ResponseModel>()).Response;
                    accounts.AddRange(summaries.AccountSummaryDetails);
                    recordStartNumber += summaries.ControlRecordsCount ?? 0;
                } while (summaries.ControlRecordsCount > 0 && recordStartNumber <= summaries.Pagination?.RecordTotalCount);

                recordStartNumber = 1;
                GetAccountListBalanceSummaryResponseModel balances;
                do
                {
                    var response = await client.GetAccountListBalanceSummary(recordStartNumber);
                    balances = (await response.DeserializeAndValidateResponseModel<GetAccountListBalanceSummaryResponseModel>()).Response;
                    foreach (var balance in balances.AccountBalanceSummaryDetails)
                    {
                        // Keyed by account ID, so a later entry for the same ID replaces the
                        // earlier one.
                        dueAmounts[balance.ClientAccountID] = balance.ClientAccountDueAndPayableAmount;
                    }
                    recordStartNumber += balances.ControlRecordsCount ?? 0;
                } while (balances.ControlRecordsCount > 0 && recordStartNumber <= balances.Pagination?.RecordTotalCount);

                // Accounts of type 400 hold their amounts in roles: each role is listed on its own,
                // overdue by the due and payable amount of its role balance summary.
                var roles = new List<AccountItem>();
                foreach (var account in accounts.Where(x => x.ClientAccountTypeCode == "400"))
                {
                    // Each type-400 account costs two more requests, made one after the other.
                    var roleSummaries = (await (await client.GetRoleSummaries(account.ClientAccountID)).DeserializeAndValidateResponseModel<GetRoleListSummaryResponseModel>()).Response;
                    var roleBalances = (await (await client.GetRolesListBalanceSummary(account.ClientAccountID)).DeserializeAndValidateResponseModel<GetRoleListBalanceResponseModel>()).Response;
                    // The role's due amount comes from the first balance entry with the same role
                    // type code; with none it is null and the item shows no overdue amount.
                    roles.AddRange(roleSummaries.RoleListDetails.Select(role => WithOptions(new AccountItem(AccountType.SuperGuarantee, account, role,
                        roleBalances.RoleBalDetails.FirstOrDefault(x => x.ClientRoleTypeCode == role.ClientRoleTypeCode)?.DueAndPayableAmount))));
                }

                SuperGuaranteeAccounts = roles;
                TaxAccounts = Group<TaxAccountsOrder>(AccountType.Tax, accounts, dueAmounts);
                ExciseAccounts = Group<ExciseAccountsOrder>(AccountType.Excise, accounts, dueAmounts);
                ResourceRentAccounts = Group<ResourceRentAccountsOrder>(AccountType.ResourceRent, accounts, dueAmounts);
                LoanAccounts = Group<LoanAccountsOrder>(AccountType.Loan, accounts, dueAmounts);
                HasAccounts = TaxAccounts.Any() || SuperGuaranteeAccounts.Any() || ExciseAccounts.Any() || ResourceRentAccounts.Any() || LoanAccounts.Any();
                // Set only after every list is filled, so a failure part way leaves the data stale
                // for the next attempt.
                DataStale = false;

                // The page rebuilds its list when the accounts change; it does so on the UI thread.
                ServiceUtilities.MainThread.BeginInvokeOnMainThread(() => TriggerPropertyChanged(nameof(TaxAccounts)));
                // The loading overlay is hidden on each exit: here, when offline, and on error.
                await ServiceUtilities.Dialog.HideProgressOverlay();
                return true;
            }
            catch (Exception ex)
            {
                // DataStale is still true here, so with the task cleared the next call reloads
                // from the start.
                _loading = null;
                await ServiceUtilities.Dialog.HideProgressOverlay();
                await ErrorMessageManager.DisplayErrorMessage(ex, options);
                return false;
            }
        }

        /// <summary>
        /// The accounts whose type code is one of the order enum's codes, in the enum's order.
        /// </summary>
        private List<AccountItem> Group<TOrder>(AccountType type, List<GetAccountListSummary3ResponseModel.AccountSummaryDetailModel> accounts, Dictionary<string, decimal?> dueAmounts) where TOrder : Enum
        {
            // Enum.GetValues lists the values by their underlying number, and each description is
            // a type code; for example, with codes "1" then "6", an account of type "6" is placed
            // after one of type "1".
            var codes = Enum.GetValues(typeof(TOrder)).Cast<Enum>().Select(x => x.GetDescription()).ToList();
            return accounts
                .Where(x => codes.Contains(x.ClientAccountTypeCode))
                .OrderBy(x => codes.IndexOf(x.ClientAccountTypeCode))
                .Select(x =>
                {
                    // A null account ID is looked up as the empty string, so the dictionary never
                    // gets a null key; an account with no balance entry gets a null due amount.
                    dueAmounts.TryGetValue(x.ClientAccountID ?? string.Empty, out var due);
                    return WithOptions(new AccountItem(type, x, due));
                })
                .ToList();
        }

        /// <summary>
        /// The item, whose view command opens its payment options.
        /// </summary>
        private AccountItem WithOptions(AccountItem item)
        {
            // The options view receives a callback that executes RefreshCommand, so whatever it
            // runs afterwards reloads every list.
            item.ViewCommand = new AsyncCommand(async () => await AppNavigation.PushPopup(new OptionsView(item, () => RefreshCommand.Execute(null))));
            return item;
        }
    }
}

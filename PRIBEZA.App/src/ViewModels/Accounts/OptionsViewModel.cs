/*
 * Backs a popup for one account, taking its link visibility and button text straight from the
 * AccountItem it is given. Each link command follows the same order: it sends an analytics event
 * tagged with the account's type and status, closes the popup, then opens an online services page
 * in the in-app browser, passing the refresh action to run on return. Close only pops the popup.
 * Failures in the link handlers are logged and not rethrown. The account item must be non-null at
 * construction, because the analytics parameters and every computed property read it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIBEZA.App.ViewModels.Accounts
{
    /// <summary>
    /// An instance of this class represents a view model object for a popup that is shown when
    /// a debt or credit amount on the Home screen is clicked.
    /// </summary>
    public class OptionsViewModel : BasePopupViewModel<OptionsViewModel>
    {
        private readonly System.Action _refreshAction;

        /// <summary>
        /// HandleViewPaymentPlanCommand matches AccountTypeCode against these codes as exact
        /// strings. A match gets a direct plan link built from the account and arrangement ids, and
        /// any other code gets the general payment plans page.
        /// </summary>
        private readonly string[] _accountTypesPaymentInstallment = new[] { "140", "6", "406", "226", "405", "145", "277", "45", "228", "400" };

        /// <summary>
        /// This is built once in the constructor, so assigning a different AccountItem later does
        /// not change the type or status sent with analytics events.
        /// </summary>
        private readonly Dictionary<PRIBEZA.App.Utilities.ParameterName, object> _extraParameters;

        /// <summary>
        /// The popup view model has a property which references an <see cref="PRIBEZA.App.ViewModels.Accounts.AccountItem"/> instance.
        /// </summary>
        public AccountItem AccountItem { get; set; }

        /// <summary>
        /// Gets a value indicating whether the payment plan link is visible.
        /// </summary>
        public bool IsPaymentPlanLinkVisible => AccountItem.HasPaymentPlan;

        /// <summary>
        /// Gets a value indicating whether the payment link is visible.
        /// </summary>
        public bool IsPaymentLinkVisible => (AccountItem.IsEligibleForPayment);

        /// <summary>
        /// Gets a value indicating whether the voluntary payment link is visible.
        /// </summary>
        public bool IsVoluntaryPaymentLinkVisible => (AccountItem.IsEligibleForVoluntaryPayment);

        /// <summary>
        /// Loan accounts show "Make a voluntary payment", and every other account type shows "Make
        /// a payment".
        /// </summary>
        public string PaymentButtonText => AccountItem.AccountType == AccountType.Loan ? "Make a voluntary payment" : "Make a payment";

        #region BindedCommand

        //For binding the command
        public System.Windows.Input.ICommand ViewAllTransactionsCommand
        {
            get;
            set;
        }
        public System.Windows.Input.ICommand MakePaymentCommand
        {
            get;
            set;
        }

        public System.Windows.Input.ICommand MakeVoluntaryPaymentCommand
        {
            get;
            set;
        }

        public System.Windows.Input.ICommand CloseCommand
        {
            get;
            set;
        }

        public System.Windows.Input.ICommand ViewPaymentPlanCommand
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// Initializes an instance of the <see cref="PRIBEZA.App.ViewModels.Accounts.OptionsViewModel"/> class.
        /// </summary>
        /// <param name="analyticsContext">The context object for activity and error tracking.</param>
        /// <param name="accountItem">The account item to use to populate the properties of the view model.</param>
        /// <param name="refreshAction">Action to be executed after retun from browser</param>
        public OptionsViewModel(Func<PRIBEZA.App.Models.AnalyticsContext> analyticsContext, AccountItem accountItem,
            Action refreshAction) : base(analyticsContext)
        {
            _refreshAction = refreshAction;
            AccountItem = accountItem;

            ViewAllTransactionsCommand = new Xamarin.Forms.Command(() => { HandleViewAllTransactionsCommand(); });
            MakeVoluntaryPaymentCommand = new Xamarin.Forms.Command(async () => { await HandleMakeVoluntaryPaymentCommand(); });
            MakePaymentCommand = new Xamarin.Forms.Command(async () => { await HandleMakePaymentCommand(); });
            ViewPaymentPlanCommand = new Xamarin.Forms.Command(async () => { await HandleViewPaymentPlanCommand(); });
            CloseCommand = new Xamarin.Forms.Command(async () => { await HandleCloseCommand(); });

            // The status is chosen in priority order. Any non-empty OverdueText gives "Overdue"
            // even when a payment plan exists. Otherwise HasPaymentPlan gives "Payment Plan", and
            // an account with neither gets "Due".
            _extraParameters = new Dictionary<PRIBEZA.App.Utilities.ParameterName, object>
            {
                { PRIBEZA.App.Utilities.ParameterName.Type, AccountItem.AccountTypeDescription },
                { PRIBEZA.App.Utilities.ParameterName.Status, !string.IsNullOrEmpty(AccountItem.OverdueText) ? "Overdue" : AccountItem.HasPaymentPlan ? "Payment Plan" : "Due" }
            };
        }

        private async System.Threading.Tasks.Task HandleCloseCommand()
        {
            await AppNavigation.PopPopup();
        }

        private async System.Threading.Tasks.Task HandleMakePaymentCommand()
        {
            try
            {
                Utilities.AnalyticsUtilities.SendExternalNavigationEvent(AnalyticsContext, "Make Payment", _extraParameters);

                // The popup is closed before the browser opens, and the browser step is only
                // reached if closing succeeds.
                await PopPopup(true);

                // Role items build the link from the role type code, and all other items build it
                // from the account type code, each paired with the client account id.
                await AppNavigation.OpenInAppBrowser(AccountItem.IsRole ?
                    Common.Links.PRIBEZA.OnlineServices.CreateRolePaymentLink(AccountItem.RoleTypeCode, AccountItem.ClientAccountId) :
                    Common.Links.PRIBEZA.OnlineServices.CreateAccountPaymentLink(AccountItem.AccountTypeCode, AccountItem.ClientAccountId), _refreshAction);
            }
            catch (System.Exception ex)
            {
                // The exception is swallowed after logging, so a failure in analytics, popup
                // closing or link building ends the command quietly.
                Utilities.ServiceUtilities.Logging.LogError(ex);
            }
        }

        private async System.Threading.Tasks.Task HandleViewPaymentPlanCommand()
        {
            try
            {
                Utilities.AnalyticsUtilities.SendExternalNavigationEvent(AnalyticsContext, "View Payment Plan", _extraParameters);
                await PopPopup(true);

                // For example, an item whose AccountTypeCode is "140" gets CreatePaymentPlanLink
                // with its ids, while a code outside the list gets the fixed PaymentPlans link
                // with no ids.
                await AppNavigation.OpenInAppBrowser(_accountTypesPaymentInstallment.Contains(AccountItem.AccountTypeCode) ?
                    Common.Links.PRIBEZA.OnlineServices.CreatePaymentPlanLink(AccountItem.ClientAccountId, AccountItem.PaymentArrangementId) :
                    Common.Links.PRIBEZA.OnlineServices.PaymentPlans, _refreshAction);
            }
            catch (System.Exception ex)
            {
                Utilities.ServiceUtilities.Logging.LogError(ex);
            }
        }

        private async System.Threading.Tasks.Task HandleMakeVoluntaryPaymentCommand()
        {
            try
            {
                Utilities.AnalyticsUtilities.SendExternalNavigationEvent(AnalyticsContext, "Make Voluntary Payment", _extraParameters);
                await PopPopup(true);

                // Unlike HandleMakePaymentCommand, this always uses the account payment link, even
                // when the item is a role.
                await AppNavigation.OpenInAppBrowser(Common.Links.PRIBEZA.OnlineServices.CreateAccountPaymentLink(
                    AccountItem.AccountTypeCode, AccountItem.ClientAccountId), _refreshAction);
            }
            catch (System.Exception ex)
            {
                Utilities.ServiceUtilities.Logging.LogError(ex);
            }
        }

        /// <summary>
        /// This returns void rather than a Task, so the command's lambda calls it without awaiting,
        /// and its own try block is what keeps failures logged.
        /// </summary>
        private async void HandleViewAllTransactionsCommand()
        {
            try
            {
                Utilities.AnalyticsUtilities.SendExternalNavigationEvent(AnalyticsContext, "View Transactions", _extraParameters);
                await PopPopup(true);

                // CreateRoleSummaryLink takes the client account id first and the role type code
                // second, which is the reverse of CreateRolePaymentLink's order.
                await AppNavigation.OpenInAppBrowser(AccountItem.IsRole ?
                    Common.Links.PRIBEZA.OnlineServices.CreateRoleSummaryLink(AccountItem.ClientAccountId, AccountItem.RoleTypeCode) :
                    Common.Links.PRIBEZA.OnlineServices.CreateAccountSummaryLink(AccountItem.ClientAccountId), _refreshAction);
            }
            catch (System.Exception ex)
            {
                Utilities.ServiceUtilities.Logging.LogError(ex);
            }
        }
    }
}

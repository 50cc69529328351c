using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Managers.Actions;
using PRIBEZA.App.Managers.TaxTimeLifecycle;
using PRIBEZA.App.Messages;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Actions;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views.Accounts;
using PRIBEZA.App.Views.Dashboard;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Dashboard
{
    using Settings = PRIBEZA.App.Configuration.Settings;

    /// <summary>
    /// The home screen: log in and out, the signed-in user's lodgments and payments due and their
    /// accounts, and the More menu.
    /// </summary>
    public class DashboardViewModel : BaseViewModel<DashboardViewModel>
    {
        #region Fields

        private List<LodgmentItem> _lodgments = new List<LodgmentItem>();
        private List<PaymentItem> _payments = new List<PaymentItem>();

        #endregion Fields

        #region Constructors

        public DashboardViewModel(Func<AnalyticsContext> analyticsContext) : base(analyticsContext)
        {
            // Signing in or out reloads the data of the user now signed in.
            ServiceUtilities.Messenger.Subscribe<AuthenticationChangedMessage>(message => ServiceUtilities.MainThread.BeginInvokeOnMainThread(async () =>
            {
                TriggerPropertyChanged(nameof(IsAuthenticated));
                await InitialiseDataAsync();
            }));
            // A background chosen in the home screen settings shows at once.
            ServiceUtilities.Messenger.Subscribe<UserPreferencesChangedMessage>(message => TriggerPropertyChanged(nameof(BackgroundImage)));
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The background chosen in the home screen settings.
        /// </summary>
        public string BackgroundImage => ResourceUtilities.GetResourceValue<string>(Settings.DashboardBackgroundImageResourceName);

        /// <summary>
        /// True while a user is signed in.
        /// </summary>
        public bool IsAuthenticated => ServiceUtilities.Authentication.IsAuthenticated;

        /// <summary>
        /// The signed-in user's lodgments due.
        /// </summary>
        public List<LodgmentItem> Lodgments
        {
            get => _lodgments;
            set => SetProperty(ref _lodgments, value);
        }

        /// <summary>
        /// The signed-in user's payments due.
        /// </summary>
        public List<PaymentItem> Payments
        {
            get => _payments;
            set => SetProperty(ref _payments, value);
        }

        #endregion Properties

        #region Commands

        public ICommand LoginCommand => new Command(async () => await ServiceUtilities.Authentication.Authenticate(AnalyticsContext));

        public ICommand LogoutCommand => new Command(async () => await ServiceUtilities.Authentication.Logout());

        public ICommand AccountsCommand => new Command(async () => await AppNavigation.PushPage(new LandingView()));

        /// <summary>
        /// Opens the lodgment where it is prepared: the tax time pages or its online service.
        /// </summary>
        public ICommand LodgmentCommand => new Command<LodgmentItem>(async lodgment => await OpenLink(ActionsManager.Instance.GetLodgmentLink(lodgment)));

        public ICommand PaymentCommand => new Command<PaymentItem>(async payment => await OpenLink(payment.PaymentLink));

        public ICommand MoreCommand => new Command(async () => await AppNavigation.PushPage(new MoreMenuView()));

        #endregion Commands

        #region Data Initialisation

        /// <summary>
        /// The dashboard is a root page, which no navigation loads, so it loads its data when it
        /// first shows.
        /// </summary>
        public override void OnAppearing()
        {
            if (IsFirstLoad)
            {
                _ = InitialiseDataAsync();
            }

            base.OnAppearing();
        }

        /// <summary>
        /// Loads the actions of the signed-in user; a signed-out user has none.
        /// </summary>
        public override async Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None)
        {
            try
            {
                IsBusy = true;

                if (!IsAuthenticated)
                {
                    Lodgments = new List<LodgmentItem>();
                    Payments = new List<PaymentItem>();
                    return true;
                }

                var actionsManager = ActionsManager.Instance;
                var accountTypes = await actionsManager.GetAccountTypes();
                var accountSummaries = await actionsManager.GetAccountSummaries();
                var lodgments = await actionsManager.GetLodgments();
                var roleListSummaries = await actionsManager.GetRoleListSummaries(accountSummaries);
                var accountBalanceSummaries = await actionsManager.GetAccountBalanceSummaries(accountSummaries);

                Lodgments = actionsManager.GetLodgments(accountTypes, accountSummaries, lodgments);
                Payments = actionsManager.GetPayments(accountTypes, accountSummaries, roleListSummaries, accountBalanceSummaries);
                return true;
            }
            catch (Exception ex)
            {
                await ErrorMessageManager.DisplayErrorMessage(ex, options);
                return false;
            }
            finally
            {
                IsBusy = false;
                DataStale = false;
                await ServiceUtilities.Dialog.HideProgressOverlay();
            }
        }

        #endregion Data Initialisation

        #region Private Methods

        private static async Task OpenLink(string link)
        {
            if (link == ActionsManager.TaxTimeLifecycleManagerLink)
            {
                // The tax time pages start at the screen for the current state of the return.
                var result = await TaxTimeLifecycleManager.GetLodgementStatus(TaxTimeLifecycleManager.FinancialYear, false);
                var page = result.Page?.Invoke();
                if (page != null)
                {
                    await AppNavigation.PushPage(page);
                }
            }
            else if (!string.IsNullOrEmpty(link))
            {
                await AppNavigation.OpenInAppBrowser(link);
            }
        }

        #endregion Private Methods
    }
}

/*
 * Builds the accounts landing page in code as a scroll view over a stack whose first two children
 * are a heading and a no-accounts message, with an account list inserted at index 2 when there is
 * data. The constructor wires up the view model, starts its page-load work in the background and
 * binds once. After that, each change to one of the seven account collections on the view model
 * rebuilds the list through BindData, which removes the old list before adding a new one. Data
 * initialisation and refresh requests from outside are passed straight to the view model.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Attributes;
using PRIBEZA.App.Common;
using PRIBEZA.App.Resources;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Accounts;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PRIBEZA.App.Contracts;

namespace PRIBEZA.App.Views.Accounts
{
    [RemoteConfiguration(RemoteConfigurationFeature.Accounts)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LandingView : BaseContentPage<LandingViewModel>, IDataInitialisation
    {
        public static string PageTitle => AppResources.AccountsTabTitle;

        public override string AnalyticsScreenName => "Accounts";

        public override FeatureName AnalyticsFeatureName => FeatureName.Accounts;

        /// <summary>
        /// The heading, shown once the accounts are bound.
        /// </summary>
        private StackLayout TopLayout { get; } = new StackLayout { Children = { new Label { Text = "Your accounts and balances" } } };

        /// <summary>
        /// Shown when there are no accounts.
        /// </summary>
        private StackLayout BottomLayout { get; } = new StackLayout { Children = { new Label { Text = "You have no accounts to show." } } };

        /// <summary>
        /// Root stack inside the scroll view. Index 0 is the heading, index 1 the no-accounts
        /// message, and index 2 holds the account list while one is shown.
        /// </summary>
        private readonly StackLayout _container;

        public LandingView()
        {
            InitializeComponent();
            BindingContext = ViewModel = new LandingViewModel(AnalyticsContext);
            Title = PageTitle;
            _container = new StackLayout { Children = { TopLayout, BottomLayout } };
            Content = new ScrollView { Content = _container };
            // Subscribed before the load starts, so collection changes raised by OnPageLoaded
            // reach HandlePropertyChanged.
            ViewModel.PropertyChanged += HandlePropertyChanged;
            // The load is started but not awaited, so BindData below runs at once with whatever
            // collections the view model already holds. Later data arrives through property change
            // events.
            Task.Factory.StartNew(() => ViewModel.OnPageLoaded()).ConfigureAwait(false);
            BindData();
        }

        protected override void OnAppearing()
        {
            // Sets the back button text shown on pages pushed on top of this one, before the base
            // handling runs.
            NavigationPage.SetBackButtonTitle(this, AppResources.AccountsTabTitle);
            base.OnAppearing();
        }

        private void BindData()
        {
            ResetApp();
            TopLayout.IsVisible = true;
            // Tax accounts seed the list, and each AddData call adds one further account type with
            // its message and collection.
            var accounts = new AccountsData { Accounts = ViewModel.TaxAccounts };
            accounts.AddData(AccountType.CriticalResponse, AppResources.CriticalResponse_AccountsMessage, ViewModel.CriticalResponseAccounts);
            accounts.AddData(AccountType.SuperGuarantee, AppResources.SG_AccountsMessage, ViewModel.SuperGuaranteeAccounts);
            accounts.AddData(AccountType.Excise, AppResources.Excise_AccountsMessage, ViewModel.ExciseAccounts);
            accounts.AddData(AccountType.ResourceRent, AppResources.ResourceRent_AccountsMessage, ViewModel.ResourceRentAccounts);
            accounts.AddData(AccountType.OverpaidSuper, AppResources.OverpaidSuperAccounts_AccountsMessage, ViewModel.OverpaidSuperAccounts);
            accounts.AddData(AccountType.Loan, AppResources.Loan_AccountsMessage, ViewModel.LoanAccounts);
            // If Accounts ends up null or empty, no list is added, HasAccounts stays false from
            // ResetApp, and only the heading and the no-accounts message are visible.
            if (accounts.Accounts != null && accounts.Accounts.Count > 0)
            {
                var accountsList = new AccountsList();
                ViewModel.HasAccounts = true;
                accountsList.HasAccounts = ViewModel.HasAccounts;
                accountsList.DisplayData(accounts);
                accountsList.BindingContext = ViewModel;
                AddContentToIndex(accountsList, 2);
            }
            // ResetApp set HasAccounts to false; binding the accounts above sets it back, so the
            // fallback section shows only when no accounts are shown.
            BottomLayout.IsVisible = !ViewModel.HasAccounts;
        }

        private void ResetApp()
        {
            TopLayout.IsVisible = false;
            BottomLayout.IsVisible = false;
            ViewModel.HasAccounts = false;
            // Index 2 only ever holds the account list, so removing it here makes each rebind
            // replace the list instead of stacking another. On the first bind there are just two
            // children, so nothing is removed.
            TryRemoveChildAt(2);
        }

        /// <summary>
        /// Puts the view at the index of the page's layout, or last when the layout is shorter.
        /// </summary>
        private void AddContentToIndex(View view, int index)
        {
            // Clamps the index to the child count. With two children, index 2 inserts at the end,
            // and so would index 5.
            _container.Children.Insert(Math.Min(index, _container.Children.Count), view);
        }

        /// <summary>
        /// Removes the page layout's child at the index, if there is one.
        /// </summary>
        private void TryRemoveChildAt(int index)
        {
            if (index < _container.Children.Count)
            {
                _container.Children.RemoveAt(index);
            }
        }

        public bool DataStale => ViewModel.DataStale;

        public bool WillDisplayLoadingOverlay => ViewModel.WillDisplayLoadingOverlay;

        public Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None)
        {
            return ViewModel.InitialiseDataAsync(retryCommand, options);
        }

        public void InitData()
        {
            // Runs the view model's refresh command with no parameter.
            ViewModel.RefreshCommand.Execute(null);
        }

        #region Lifecycle Event Handlers
        protected override void OnDisappearing()
        {
        }

        public void HandlePropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
        {

        }

        public void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the seven account collection properties trigger a rebind. Every other change is
            // ignored, including HasAccounts being set inside BindData, which keeps BindData from
            // re-entering itself.
            if (e.PropertyName == nameof(ViewModel.TaxAccounts) ||
                e.PropertyName == nameof(ViewModel.CriticalResponseAccounts) ||
                e.PropertyName == nameof(ViewModel.SuperGuaranteeAccounts) ||
                e.PropertyName == nameof(ViewModel.ExciseAccounts) ||
                e.PropertyName == nameof(ViewModel.ResourceRentAccounts) ||
                e.PropertyName == nameof(ViewModel.OverpaidSuperAccounts) ||
                e.PropertyName == nameof(ViewModel.LoanAccounts))
            {
                BindData();
            }
        }

        public void HandleLongRunningOperation(object sender, bool e)
        {

        }
        #endregion

    }
}

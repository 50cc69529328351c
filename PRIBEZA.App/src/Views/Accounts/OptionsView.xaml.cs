using System;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Accounts;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.Accounts
{
    /// <summary>
    /// What can be done with an account: pay, see the payment plan, or see its transactions, each
    /// online; the accounts load again on return.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OptionsView : BasePopupPage<OptionsViewModel>
    {
        public override string AnalyticsScreenName => "Account Options";

        public override FeatureName AnalyticsFeatureName => FeatureName.Accounts;

        public OptionsView(AccountItem accountItem, Action refreshAction)
            : base(PopupPageType.Dialog)
        {
            InitializeComponent();
            BindingContext = ViewModel = new OptionsViewModel(AnalyticsContext, accountItem, refreshAction);
            Container = Frame;
            PageTitle = accountItem.Title;
        }

        /// <summary>
        /// Going back closes the options.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            ViewModel.CloseCommand.Execute(null);
            return true;
        }
    }
}

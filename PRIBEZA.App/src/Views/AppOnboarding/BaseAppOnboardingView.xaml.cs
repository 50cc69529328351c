using System.ComponentModel;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.AppOnboarding;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.AppOnboarding
{
    /// <summary>
    /// Hosts the onboarding screens one at a time, with Back and the button that moves on; the
    /// page title is the title of the screen shown.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseAppOnboardingView : BaseContentPage<BaseAppOnboardingViewModel>
    {
        public override string AnalyticsScreenName => (ViewModel?.CurrentView as IAnalyticsScreenName)?.AnalyticsScreenName;
        public override FeatureName AnalyticsFeatureName => FeatureName.AppOnboarding;

        /// <summary>
        /// isFirstLoad is true for a new user, who also sees the deductions screen.
        /// </summary>
        public BaseAppOnboardingView(bool isFirstLoad)
        {
            InitializeComponent();
            BindingContext = ViewModel = new BaseAppOnboardingViewModel(AnalyticsContext, isFirstLoad);
            ViewModel.PropertyChanged += HandlePropertyChanged;
            NavigationPage.SetHasBackButton(this, false);
            UpdateTitle();
        }

        private void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(BaseAppOnboardingViewModel.CurrentPosition))
            {
                UpdateTitle();
                SendScreenView();
            }
        }

        /// <summary>
        /// The screens have no common type, so the title is read from their PageTitle property.
        /// </summary>
        private void UpdateTitle()
        {
            var view = ViewModel.CurrentView;
            Title = view?.GetType().GetProperty("PageTitle")?.GetValue(view) as string;
        }
    }
}

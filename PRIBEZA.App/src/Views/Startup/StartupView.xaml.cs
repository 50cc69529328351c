using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Startup;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.Startup
{
    /// <summary>
    /// The first page of the app: shows what start-up is doing while the start-up actions run,
    /// which then replace it with onboarding or the dashboard.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StartupView : BaseContentPage<StartupViewModel>
    {
        public override string AnalyticsScreenName => "Startup";
        public override FeatureName AnalyticsFeatureName => FeatureName.AppStartUp;

        /// <summary>
        /// isFirstLoad is true on the first run after install, which leads to onboarding.
        /// </summary>
        public StartupView(bool isFirstLoad)
        {
            InitializeComponent();
            BindingContext = ViewModel = new StartupViewModel(AnalyticsContext, isFirstLoad);
            NavigationPage.SetHasNavigationBar(this, false);
        }

        /// <summary>
        /// Runs the start-up actions when the page first shows; they do nothing while a run is
        /// under way.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await StartupUtility.ExecuteStartupActions();
        }
    }
}

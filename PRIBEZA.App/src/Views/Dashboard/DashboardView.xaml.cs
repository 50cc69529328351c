using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Dashboard;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.Dashboard
{
    /// <summary>
    /// The home screen, the root of the app once start-up and onboarding are done.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardView : BaseContentPage<DashboardViewModel>
    {
        public static string PageTitle => "Home";

        public override string AnalyticsScreenName => "Dashboard";
        public override FeatureName AnalyticsFeatureName => FeatureName.Dashboard;

        public DashboardView()
        {
            InitializeComponent();
            BindingContext = ViewModel = new DashboardViewModel(AnalyticsContext);
            Title = PageTitle;
        }
    }
}

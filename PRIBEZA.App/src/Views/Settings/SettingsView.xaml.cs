using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Settings;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.Settings
{
    /// <summary>
    /// The app's settings: the home screen, secure login when eligible, and the usage data and
    /// crash report switches.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsView
    {
        public static string PageTitle => "Settings";

        public override string AnalyticsScreenName => "Settings";

        public override FeatureName AnalyticsFeatureName => FeatureName.Settings;

        public SettingsView()
        {
            InitializeComponent();
            BindingContext = ViewModel = new SettingsViewModel(AnalyticsContext);
            Title = PageTitle;
        }
    }
}

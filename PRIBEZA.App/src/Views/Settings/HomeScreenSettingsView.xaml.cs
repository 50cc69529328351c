using PRIBEZA.App.Extensions;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.Settings
{
    /// <summary>
    /// Chooses the home screen background; the choice is kept when saved.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeScreenSettingsView
    {
        public override string AnalyticsScreenName => "Home Screen Settings";

        public override FeatureName AnalyticsFeatureName => FeatureName.Settings;

        public HomeScreenSettingsView()
        {
            InitializeComponent();
            BindingContext = ViewModel = new HomeScreenSettingsViewModel(AnalyticsContext);
            Title = "Home screen";
        }

        public override Thickness GetPagePadding(PageStyle type = PageStyle.Default)
        {
            // Save changes sits at the bottom of the page.
            return base.GetPagePadding(PageStyle.PageWithButton);
        }
    }
}

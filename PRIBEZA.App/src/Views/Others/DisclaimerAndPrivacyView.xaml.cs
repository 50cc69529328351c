using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Others;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.Others
{
    /// <summary>
    /// The disclaimer, terms and privacy links, and a way to the data sharing settings.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DisclaimerAndPrivacyView
    {
        public static string PageTitle => "Disclaimer and privacy";

        public override string AnalyticsScreenName => "Disclaimer And Privacy";

        public override FeatureName AnalyticsFeatureName => FeatureName.About;

        public DisclaimerAndPrivacyView()
        {
            InitializeComponent();
            BindingContext = ViewModel = new DisclaimerAndPrivacyViewModel(AnalyticsContext);
            Title = PageTitle;
        }
    }
}

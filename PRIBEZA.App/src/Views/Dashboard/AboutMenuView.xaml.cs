using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Dashboard;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.Dashboard
{
    /// <summary>
    /// The menu of pages about the app: our commitment, disclaimer and privacy, copyright, and
    /// licences.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutMenuView : BaseContentPage<AboutMenuViewModel>
    {
        public static string PageTitle => "About";

        public override string AnalyticsScreenName => "About";
        public override FeatureName AnalyticsFeatureName => FeatureName.About;

        public AboutMenuView()
        {
            InitializeComponent();
            BindingContext = ViewModel = new AboutMenuViewModel(AnalyticsContext);
            Title = PageTitle;
        }
    }
}

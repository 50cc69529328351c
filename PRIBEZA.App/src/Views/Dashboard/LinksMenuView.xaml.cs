using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Dashboard;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.Dashboard
{
    /// <summary>
    /// The menu of links to other services, each opened in the in-app browser.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LinksMenuView : BaseContentPage<LinksMenuViewModel>
    {
        public static string PageTitle => "Links";

        public override string AnalyticsScreenName => "Links";
        public override FeatureName AnalyticsFeatureName => FeatureName.Dashboard;

        public LinksMenuView()
        {
            InitializeComponent();
            BindingContext = ViewModel = new LinksMenuViewModel(AnalyticsContext);
            Title = PageTitle;
        }
    }
}

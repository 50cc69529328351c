using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Others;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.Others
{
    /// <summary>
    /// The copyright notice and the licences of the software the app uses; tapping one opens it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CopyrightView
    {
        public static string PageTitle => "Copyright";

        public override string AnalyticsScreenName => "Copyright";

        public override FeatureName AnalyticsFeatureName => FeatureName.About;

        public CopyrightView()
        {
            InitializeComponent();
            BindingContext = ViewModel = new CopyrightViewModel(AnalyticsContext);
            Title = PageTitle;
        }
    }
}

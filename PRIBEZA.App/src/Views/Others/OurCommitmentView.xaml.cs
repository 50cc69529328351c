using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Others;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.Others
{
    /// <summary>
    /// Our service commitment, with the charter and a way to help and support.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OurCommitmentView
    {
        public static string PageTitle => "Our commitment to you";

        public override string AnalyticsScreenName => "Our Commitment";

        public override FeatureName AnalyticsFeatureName => FeatureName.About;

        public OurCommitmentView()
        {
            InitializeComponent();
            BindingContext = ViewModel = new OurCommitmentViewModel(AnalyticsContext);
            Title = PageTitle;
        }
    }
}

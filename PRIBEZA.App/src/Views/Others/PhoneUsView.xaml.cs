/*
 * XAML-backed page of phone numbers, with the title fixed in the constructor.
 */
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Others;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.Others
{
    /// <summary>
    /// The phone numbers to call; tapping one dials it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhoneUsView
    {
        public override string AnalyticsScreenName => "Phone Us";

        public override FeatureName AnalyticsFeatureName => FeatureName.HelpAndSupport;

        public PhoneUsView()
        {
            InitializeComponent();
            BindingContext = ViewModel = new PhoneUsViewModel(AnalyticsContext);
            // There is no static PageTitle here, so the title exists only on an instance.
            Title = "Phone us";
        }
    }
}

using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.ABNLookup;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.ABNLookup
{
    /// <summary>
    /// Searches the business register by ABN, ACN or name; a name search takes the name type,
    /// state and postcode filters.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchView
    {
        public static string PageTitle => "ABN Lookup";

        public override string AnalyticsScreenName => "ABN Lookup Search";

        public override FeatureName AnalyticsFeatureName => FeatureName.ABNLookup;

        public override string HelpScreenName => "ABN Lookup Search";

        public SearchView()
        {
            InitializeComponent();
            BindingContext = ViewModel = new SearchViewModel(AnalyticsContext, AnnounceFieldValidationErrors);
            Title = PageTitle;
        }
    }
}

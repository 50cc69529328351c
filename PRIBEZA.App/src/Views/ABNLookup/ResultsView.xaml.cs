using PRIBEZA.App.Models.ABNLookup;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.ABNLookup;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.ABNLookup
{
    /// <summary>
    /// The names a name search found, active ones or all; tapping one opens its record.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResultsView
    {
        public static string PageTitle => "ABN Lookup";

        public override string AnalyticsScreenName => "ABN Lookup Search Results";

        public override FeatureName AnalyticsFeatureName => FeatureName.ABNLookup;

        public override string HelpScreenName => "ABN Lookup Search Results";

        public ResultsView(Payload result)
        {
            InitializeComponent();
            BindingContext = ViewModel = new ResultsViewModel(AnalyticsContext, result);
            Title = PageTitle;
        }
    }
}

/*
 * Opens the tax withheld calculator with a view model built from the analytics context alone,
 * which then backs the page's bindings; the title and analytics names are fixed strings.
 */
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.TaxWithheldCalculator;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.TaxWithheldCalculator
{
    /// <summary>
    /// The tax withheld from a pay.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TaxWithheldCalculatorView
    {
        public static string PageTitle => "Tax withheld calculator";

        public override string AnalyticsScreenName => "Tax Withheld Calculator";

        public override FeatureName AnalyticsFeatureName => FeatureName.TaxWithheldCalculator;

        public TaxWithheldCalculatorView()
        {
            InitializeComponent();
            // No year or other input is passed in.
            BindingContext = ViewModel = new TaxWithheldCalculatorViewModel(AnalyticsContext);
            Title = PageTitle;
        }
    }
}

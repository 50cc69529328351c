/*
 * Page for the industry step of the business performance check. The constructor loads the XAML and
 * then sets the binding context to a new IndustryViewModel built with the page's AnalyticsContext.
 */
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.BusinessPerformanceCheck;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.BusinessPerformanceCheck
{
    /// <summary>
    /// The industries to choose from; tapping one opens its business types.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IndustryView
    {
        /// <summary>
        /// Static, so the title text can be read without creating the page.
        /// </summary>
        public static string PageTitle => "Business performance check";

        public override string AnalyticsScreenName => "Business Performance Check Industry";

        public override FeatureName AnalyticsFeatureName => FeatureName.BusinessPerformanceCheck;

        /// <summary>
        /// Uses the same text as AnalyticsScreenName, so help and analytics name this screen alike.
        /// </summary>
        public override string HelpScreenName => "Business Performance Check Industry";

        public IndustryView()
        {
            // Runs before the binding context is set, so the controls declared in XAML exist when
            // the bindings are applied.
            InitializeComponent();
            BindingContext = ViewModel = new IndustryViewModel(AnalyticsContext);
            Title = PageTitle;
        }
    }
}

/*
 * Builds, in code, a scrolling page that compares a business's previous and current working
 * capital. The constructor creates a view model from the benchmark and both inputs, sets it as the
 * binding context, and adds a bold heading above the block that CreateWorkingCapitalView returns.
 * Each label and image in that block gets its text, colour, icon or visibility from view-model
 * properties through bindings, so the page itself computes no values.
 */
using PRIBEZA.App.Models.BusinessPerformanceCheck;
using PRIBEZA.App.Models.Rates;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.BusinessPerformanceCheck;
using PRIBEZA.App.Views.Common;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.BusinessPerformanceCheck
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompareResultView : BaseContentPage<CompareResultViewModel>
    {
        public static string PageTitle => "Business performance check";

        public override string AnalyticsScreenName => "Business Performance Check Compare Results";

        public override FeatureName AnalyticsFeatureName => FeatureName.BusinessPerformanceCheck;

        public override string HelpScreenName => "Business Performance Check Compare Results";

        /// <summary>
        /// Compares the business's previous complete figures with the current ones.
        /// </summary>
        public CompareResultView(IndustryBenchmark benchmark, FinancialModel previousInput, FinancialModel currentInput)
        {
            // The same instance serves as ViewModel and BindingContext, and the controls built
            // below inherit this context once they are placed in Content.
            BindingContext = ViewModel = new CompareResultViewModel(AnalyticsContext, benchmark, previousInput, currentInput);
            Title = PageTitle;
            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    Padding = 20,
                    Children = { new Label { Text = "Working capital", FontAttributes = FontAttributes.Bold }, CreateWorkingCapitalView() }
                }
            };
        }

        private View CreateWorkingCapitalView()
        {
            var previousWorkingCapitalLabel = new Label();
            // The binding paths use nameof, so renaming a view-model property updates the path
            // instead of leaving a binding that silently finds nothing.
            previousWorkingCapitalLabel.SetBinding(Label.TextProperty, nameof(CompareResultViewModel.PreviousWorkingCapital));

            var currentWorkingCapitalLabel = new Label();
            currentWorkingCapitalLabel.SetBinding(Label.TextProperty, nameof(CompareResultViewModel.CurrentWorkingCapital));

            var trendIcon = new Image();
            trendIcon.SetBinding(Image.SourceProperty, nameof(CompareResultViewModel.WorkingCapitalTrendIcon));
            // The icon has its own visibility flag, so it can be hidden while the trend text still
            // shows.
            trendIcon.SetBinding(VisualElement.IsVisibleProperty, nameof(CompareResultViewModel.WorkingCapitalTrendIconVisibility));

            var trendLabel = new Label();
            trendLabel.SetBinding(Label.TextProperty, nameof(CompareResultViewModel.WorkingCapitalTrend));
            trendLabel.SetBinding(Label.TextColorProperty, nameof(CompareResultViewModel.WorkingCapitalTrendColor));

            var trendLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { trendIcon, trendLabel }
            };
            // This binding hides the icon and trend text together, overriding their own settings
            // when false.
            trendLayout.SetBinding(VisualElement.IsVisibleProperty, nameof(CompareResultViewModel.WorkingCapitalTrendVisibility));

            // The previous value comes first, then the current one, then the trend row.
            return new StackLayout
            {
                Children =
                {
                    previousWorkingCapitalLabel,
                    currentWorkingCapitalLabel,
                    trendLayout
                }
            };
        }
    }
}

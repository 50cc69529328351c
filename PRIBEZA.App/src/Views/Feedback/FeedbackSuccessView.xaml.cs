/*
 * Feedback confirmation page that builds its own view model, with no back button and padding for a
 * page with a button.
 */
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Feedback;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.Feedback
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeedbackSuccessView : Common.BaseContentPage<FeedbackSuccessViewModel>
    {
        public override string AnalyticsScreenName => "Feedback Success";
        public override FeatureName AnalyticsFeatureName => FeatureName.Feedback;

        public FeedbackSuccessView() : base(null)
        {
            InitializeComponent();
            // The same instance serves as binding source and typed ViewModel, created with the
            // page's AnalyticsContext.
            BindingContext = ViewModel = new FeedbackSuccessViewModel(AnalyticsContext);
            Title = "Feedback";
            BackButton = Controls.BackButtonIcon.None;
        }

        /// <summary>
        /// Ignores the requested style, so callers always get PageWithButton padding.
        /// </summary>
        public override Thickness GetPagePadding(PageStyle type = PageStyle.Default)
        {
            return base.GetPagePadding(PageStyle.PageWithButton);
        }
    }
}

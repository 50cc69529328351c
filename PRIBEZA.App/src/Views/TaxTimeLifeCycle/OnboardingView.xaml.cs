/*
 * Shows the onboarding page for one financial year, building its view model from the year and
 * whether non-lodgment advice was already seen, and reporting the screen name, feature and period
 * to analytics.
 */
using System.Collections.Generic;
using System.Diagnostics;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.TaxTimeLifeCycle;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.TaxTimeLifeCycle
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnboardingView : BaseContentPage<OnboardingViewModel>
    {
        public override string AnalyticsScreenName => "Tax Time Lifecycle Onboarding";
        public override FeatureName AnalyticsFeatureName => FeatureName.TaxTimeLifeCycle;
        /// <summary>
        /// A new dictionary is built on each read and uses ViewModel, so it depends on the
        /// constructor having assigned it.
        /// </summary>
        public override Dictionary<ParameterName, object> AnalyticsExtraParameters =>
            new Dictionary<ParameterName, object>
            {
                { ParameterName.Period, $"{ViewModel.FinancialYearText} Financial Year"}
            };

        public OnboardingView(
            int financialYear,
            bool hasSeenNonLodgmentAdvice,
            Stopwatch analyticsScreenTimer = null)
            : base(analyticsScreenTimer)
        {
            InitializeComponent();
            // The same view model serves as both the binding source and the ViewModel property.
            BindingContext = ViewModel =
                new OnboardingViewModel(AnalyticsContext, financialYear, hasSeenNonLodgmentAdvice);
            //Title must be set for accessibility journey reasons
            Title = ViewModel.PageTitle;
        }

        /// <summary>
        /// Ignores the requested style and always uses button-page padding.
        /// </summary>
        public override Thickness GetPagePadding(
            PageStyle type = PageStyle.Default) =>
            base.GetPagePadding(PageStyle.PageWithButton);
    }
}

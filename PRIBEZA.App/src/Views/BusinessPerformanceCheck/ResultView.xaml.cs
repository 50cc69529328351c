/*
 * Builds the business performance check results page. The full constructor creates a
 * ResultViewModel from the benchmark, the result model and the restart callback, uses it as both
 * ViewModel and binding context, and sets the page title. The overrides supply the analytics and
 * help screen names and fix the page padding.
 */
using System;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models.BusinessPerformanceCheck;
using PRIBEZA.App.Models.Rates;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.BusinessPerformanceCheck;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace PRIBEZA.App.Views.BusinessPerformanceCheck
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResultView : BaseContentPage<ResultViewModel>
    {
        public override string AnalyticsScreenName
        {
            get { return "Business Performance Check Results"; }
        }

        public override FeatureName AnalyticsFeatureName
        {
            get { return FeatureName.BusinessPerformanceCheck; }
        }

        public override string HelpScreenName
        {
            get { return "Business Performance Check Results"; }
        }
        
        public static string PageTitle
        {
            get { return "Business performance check"; }
        }

        #region Constructors and Destructors

        /// <summary>
        /// Only loads the XAML; no view model or binding context is set here, unlike the other
        /// constructor.
        /// </summary>
        public ResultView()
        {
            InitializeComponent();
        }

        #endregion

        public ResultView(IndustryBenchmark benchmark, ResultModel resultModel, Action bpcRestartHandler) : base(null)
        {
            InitializeComponent();

            // AnalyticsContext from the base page is passed in with the caller's arguments, which
            // are handed on unchanged.
            BindingContext = ViewModel = new ResultViewModel(
                    AnalyticsContext,
                    benchmark,
                    resultModel,
                    bpcRestartHandler);

            Title = PageTitle;
        }

        /// <summary>
        /// The requested type is ignored, so every call returns the PageWithButton padding.
        /// </summary>
        public override Thickness GetPagePadding(PageStyle type = PageStyle.Default)
        {
            return base.GetPagePadding(PageStyle.PageWithButton);
        }
    }
}

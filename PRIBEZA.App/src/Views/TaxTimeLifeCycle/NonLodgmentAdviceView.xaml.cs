/*
 * Shows non-lodgment advice for one financial year. The constructor builds the view model from the
 * year and the base page's analytics context, binds it and takes the page title from it. The
 * overrides give analytics and help names, and a period parameter read from that view model.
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
    public partial class NonLodgmentAdviceView : BaseContentPage<NonLodgmentAdviceViewModel>
    {
        public override string AnalyticsScreenName => "Tax Time Lifecycle Non-lodgment Advice";

        public override FeatureName AnalyticsFeatureName => FeatureName.TaxTimeLifeCycle;

        /// <summary>
        /// A new dictionary is built on each read, and it reads ViewModel, so it relies on the
        /// constructor having set ViewModel first.
        /// </summary>
        public override Dictionary<ParameterName, object> AnalyticsExtraParameters => new Dictionary<ParameterName, object>
        {
            {ParameterName.Period, $"{ViewModel.FinancialYearText} Financial Year"},
        };

        public override string HelpScreenName => "Tax Time Lifecycle Non-lodgment Advice";

        public NonLodgmentAdviceView(int financialYear, Stopwatch analyticsScreenTimer = null) : base(analyticsScreenTimer)
        {
            InitializeComponent();

            // The same instance serves as binding source and typed ViewModel, so bindings and
            // code-behind see one state.
            BindingContext = ViewModel = new NonLodgmentAdviceViewModel(AnalyticsContext, financialYear);
            Title = ViewModel.PageTitle;
        }

        public override Thickness GetPagePadding(PageStyle type = PageStyle.Default)
        {
            // The assignment discards the caller's style, so every call gets PageWithButton
            // padding.
            return base.GetPagePadding(type = PageStyle.PageWithButton);
        }
    }
}

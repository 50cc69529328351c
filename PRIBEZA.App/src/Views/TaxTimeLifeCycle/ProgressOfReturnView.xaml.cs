/*
 * Xamarin.Forms page that shows how a tax return for one financial year is progressing, or its
 * final outcome. The constructor loads the XAML, then builds a view model from the year, the
 * non-lodgment-advice flag, the lodgement and the server time. The analytics, title and padding
 * members all read from that view model, so they rely on it having been assigned.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using PRIBEZA.App.Components;
using PRIBEZA.App.Controls;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models.Services;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.TaxTimeLifeCycle;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.TaxTimeLifeCycle
{
    public partial class ProgressOfReturnView : BaseContentPage<ProgressOfReturnViewModel>
    {
        /// <summary>
        /// Finalised returns report an "Outcome" screen and the rest report a "Processing" screen;
        /// both append the view model's Outcome in parentheses.
        /// </summary>
        public override string AnalyticsScreenName => ViewModel.IsFinalised
            ? $"Tax Time Lifecycle Outcome ({ViewModel.Outcome})"
            : $"Tax Time Lifecycle Processing ({ViewModel.Outcome})";

        public override FeatureName AnalyticsFeatureName => FeatureName.TaxTimeLifeCycle;

        /// <summary>
        /// A new dictionary is built on each read, so the period always reflects the current
        /// FinancialYearText.
        /// </summary>
        public override Dictionary<ParameterName, object> AnalyticsExtraParameters => new Dictionary<ParameterName, object>()
        {
            { ParameterName.Period, $"{ViewModel.FinancialYearText} Financial Year" }
        };
        public override string HelpScreenName => "Tax Time Lifecycle Status";

        public ProgressOfReturnView(
            int financialYear,
            bool hasSeenNonLodgmentAdvice,
            ProgressOfReturn2ResponseModel.LodgementsReceivedViewModel lodgement,
            DateTime serverTime,
            Stopwatch analyticsScreenTimer = null
        ) : base(analyticsScreenTimer)
        {
            InitializeComponent();
            // The same instance becomes both the binding context and ViewModel; Title on the next
            // line needs it already set.
            BindingContext = ViewModel = new ProgressOfReturnViewModel(AnalyticsContext, financialYear, hasSeenNonLodgmentAdvice, lodgement,serverTime);
            Title = ViewModel.PageTitle;
        }

        public override Thickness GetPagePadding(PageStyle type = PageStyle.Default)
        {
            var padding = base.GetPagePadding(type);
            // When finalised, the requested style is overridden. Any exception is logged and the
            // padding for the requested style is returned.
            try {
                if (ViewModel.IsFinalised) {
                    padding = base.GetPagePadding(PageStyle.PageWithButtonAndText);
                }
            }
            catch (Exception ex) {
                ServiceUtilities.Logging.LogError(ex, false);
            }
            return padding;
        }

        /// <summary>
        /// Loads the page from its XAML when a XAML provider supplies one.
        /// </summary>
        private void __InitComponentRuntime()
        {
            this.LoadFromXaml(typeof(ProgressOfReturnView));
        }

        public override void InitialiseAccessibility()
        {
            // ProcessingHeading comes from the XAML, so this needs InitializeComponent to have
            // run.
            ProcessingHeading.IsAccessibilityHeader = true;
        }
    }
}

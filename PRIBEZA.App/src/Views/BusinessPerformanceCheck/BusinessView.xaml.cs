/*
 * Shows the business type step of a business performance check as a Xamarin.Forms page. The
 * constructor builds the XAML layout, then creates a BusinessViewModel from the page's
 * AnalyticsContext and the given industry and business codes, using it as both ViewModel and
 * binding context. The padding override moves the base side padding onto the header alone.
 */
using System;
using System.Collections.Generic;
using PRIBEZA.App.Components;
using PRIBEZA.App.Converters;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models.Rates;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.BusinessPerformanceCheck;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.BusinessPerformanceCheck
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BusinessView : BaseContentPage<BusinessViewModel>
    {
        public override string AnalyticsScreenName => "Business Performance Check Business Type";
        public override FeatureName AnalyticsFeatureName => FeatureName.BusinessPerformanceCheck;
        public static string PageTitle => "Business performance check";

        public override string HelpScreenName => "Business Performance Check Business Type";

        public BusinessView(IndustryCode industryCode, IEnumerable<BusinessCode> businessCodes) : base()
        {
            // Runs first so the named elements, such as HeaderContainer, exist before the binding
            // context is set.
            InitializeComponent();

            BindingContext = ViewModel = new BusinessViewModel(AnalyticsContext, industryCode, businessCodes);
            Title = PageTitle;
        }

        /// <summary>
        /// Whatever the style, the page itself always gets zero padding.
        /// </summary>
        public override Thickness GetPagePadding(PageStyle type = PageStyle.Default)
        {
            try
            {
                var padding = base.GetPagePadding(type);
                // For example, a base padding of (16, 8, 16, 8) gives the header (16, 0, 16, 0),
                // dropping top and bottom.
                HeaderContainer.Padding = new Thickness(padding.Left, 0, padding.Right, 0);
            }
            catch (Exception ex)
            {
                // Any failure while padding the header is logged, and the page still gets zero
                // padding.
                ServiceUtilities.Logging.LogError(ex);
            }

            return new Thickness(0, 0, 0, 0);
        }
    }
}

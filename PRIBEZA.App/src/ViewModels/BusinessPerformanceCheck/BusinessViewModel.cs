/*
 * Lists the business types of one industry as sorted display names. When one is tapped, it maps
 * the name back to its business code and opens the financial input page for that code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Rates;
using PRIBEZA.App.Services;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Menus;
using PRIBEZA.App.Views.BusinessPerformanceCheck;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.BusinessPerformanceCheck
{
    public class BusinessViewModel : BaseViewModel<BusinessViewModel>
    {
        public IndustryCode Industry { get; set; }
        public IEnumerable<string> Businesses { get; set; }

        /// <summary>
        /// Each read of this property builds a new Command, which passes the tapped item's string
        /// straight to HandleItemTapped.
        /// </summary>
        public ICommand ItemTappedCommand => new Command<string>(async selectedBusiness => await HandleItemTapped(selectedBusiness));

        public BusinessViewModel(Func<AnalyticsContext> analyticsContext, IndustryCode industryCode, IEnumerable<BusinessCode> businessCodes) : base(analyticsContext)
        {
            Industry = industryCode;
            // The query is deferred, so it runs again on each enumeration. Names sort with the
            // default string comparer.
            Businesses = businessCodes.Select(x => x.GetDescription()).OrderBy(x => x);
        }

        public async Task HandleItemTapped(string selectedBusiness)
        {
            try
            {
                // Any failure, whether converting the name back to a code or pushing the page, is
                // only logged and the user stays on this list.
                await AppNavigation.PushPage(new FinancialInputView((BusinessCode)EnumExtensions.GetEnumFromString(typeof(BusinessCode), selectedBusiness)));
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }
    }
}

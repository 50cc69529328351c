/*
 * Lists industries as their sorted descriptions. When one is tapped, it maps the description back
 * to its IndustryCode and pushes the next page: financial input directly when the industry has
 * exactly one business code, otherwise a business picker.
 */
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers.BusinessPerformanceCheck;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Rates;
using PRIBEZA.App.Views.BusinessPerformanceCheck;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static PRIBEZA.App.Utilities.ServiceUtilities;

namespace PRIBEZA.App.ViewModels.BusinessPerformanceCheck
{
    public class IndustryViewModel : BaseViewModel<IndustryViewModel>
    {
        #region Properties

        public IEnumerable<string> Industries { get; set; }

        #endregion

        #region Commands

        /// <summary>
        /// A new AsyncCommand is built each time the property is read, and it passes the tapped
        /// description string through.
        /// </summary>
        public IAsyncCommand ItemTappedCommand
        {
            get
            {
                return new AsyncCommand<string>(async (selectedIndustry) =>
                {
                    await HandleItemTapped(selectedIndustry);
                });
            }
        }

        #endregion

        #region Constructor

        public IndustryViewModel(Func<AnalyticsContext> analyticsContext)
            : base(analyticsContext)
        {
            // Select and OrderBy are deferred, so each enumeration of Industries calls
            // GetIndustryCodes and sorts again.
            Industries = BusinessPerformanceCheckManager.Instance.GetIndustryCodes().Select(x => {
                return x.GetDescription();
            }).OrderBy(x => x);
        }

        #endregion

        #region Handlers

        public async Task HandleItemTapped(string industry)
        {
            try
            {
                // This relies on GetEnumFromString turning a description produced by
                // GetDescription back into its code; any exception here is logged below and no
                // page is pushed.
                var industryCode = (IndustryCode)EnumExtensions.GetEnumFromString(typeof(IndustryCode), industry);

                var businessCodes = BusinessPerformanceCheckManager.Instance.GetBusinessCodes(industryCode);

                // Count enumerates businessCodes. One code skips the picker; zero or several codes
                // both go to BusinessView, for example two codes show a picker with two entries.
                if (businessCodes.Count() == 1)
                {
                    await AppNavigation.PushPage(new FinancialInputView(businessCodes.FirstOrDefault()));
                }
                else
                {
                    await AppNavigation.PushPage(new BusinessView(industryCode, businessCodes));
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        #endregion
    }

}

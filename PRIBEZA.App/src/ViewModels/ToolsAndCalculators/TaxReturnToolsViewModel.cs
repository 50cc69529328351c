/*
 * Builds a lazily created list of three info cards, each describing a tax tool and carrying a
 * command that opens the tool's link in the in-app browser. On first read of InfoCards the cards
 * are made and stored through the property setter. Each card's command first sends an analytics
 * event and then opens the link.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using PRIBEZA.App.Common;
using PRIBEZA.App.Models;
using PRIBEZA.App.Utilities;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.ToolsAndCalculators
{
    public class TaxReturnToolsViewModel : BaseViewModel<TaxReturnToolsViewModel>
    {
        #region Publics
        /// <summary>
        /// Stays null until the first read of InfoCards; the null-forgiving initializer only quiets
        /// the nullable warning.
        /// </summary>
        private ExtendedObservableCollection<InfoCardViewModel> _infoCards = null!;
        public ExtendedObservableCollection<InfoCardViewModel> InfoCards
        {
            // Assigning through the setter rather than the field means SetProperty runs on first
            // build. Later reads return the stored collection, and setting it to null makes the
            // next read build a fresh one.
            get => _infoCards ?? (InfoCards = MakeInfoCards());
            set => SetProperty(nameof(InfoCards), ref _infoCards, value);
        }
        #endregion

        #region Constructors
        public TaxReturnToolsViewModel(Func<AnalyticsContext> analyticsContext)
            : base(analyticsContext) 
        { }
        #endregion

        #region Privates
        private ExtendedObservableCollection<InfoCardViewModel> MakeInfoCards()
        {
            var result = new ExtendedObservableCollection<InfoCardViewModel>
            {
                new InfoCardViewModel
                {
                    // The icon is looked up by resource key each time a card is built, and all
                    // three cards use the same key.
                    IconImageSource = ResourceUtilities.GetResourceValue<string>("CalculatorBlackImage"),
                    ArticleHeadline = "Capital gains tax record keeping tool",
                    ArticleBody = "This tool will help you with your capital gains tax calculations and record keeping.",
                    ActionCommandText = "View",
                    ActionCommand = new Command(async () => await ViewExternalLink(Links.PRIBEZA.OnlineServices.CapitalGainsTaxRecordKeepingTool,
                        "View Capital Gains Tax Record Keeping Tool")),
                    FooterText = "Opens via PRIBEZA Online",
                    FooterHelpText = "Opens via A T O Online"
                },
                new InfoCardViewModel
                {
                    IconImageSource = ResourceUtilities.GetResourceValue<string>("CalculatorBlackImage"),
                    ArticleHeadline = "Depreciation and capital allowance tool",
                    ArticleBody = "This tool will help you calculate the deduction available from a depreciating asset or capital allowances and capital works purposes.",
                    ActionCommandText = "View",
                    ActionCommand = new Command(async () => await ViewExternalLink(Links.PRIBEZA.OnlineServices.DepreciationAndCapitalAllowancesTool,
                        "View Depreciation and Capital Allowance Tool")),
                    FooterText = "Opens via PRIBEZA Online",
                    FooterHelpText = "Opens via A T O Online"
                },
                new InfoCardViewModel
                {
                    IconImageSource = ResourceUtilities.GetResourceValue<string>("CalculatorBlackImage"),
                    ArticleHeadline = "Personal services income tool",
                    ArticleBody = "Use this tool to work out if your income is personal services income (PSI) and if the PSI rules apply to that income.",
                    ActionCommandText = "View",
                    ActionCommand = new Command(async () => await ViewExternalLink(Links.PRIBEZA.OnlineServices.PersonalServicesIncomeDecisionTool,
                        "View Personal Services Income Tool")),
                    FooterText = "Opens via PRIBEZA Online",
                    FooterHelpText = "Opens via A T O Online"
                }
            };

            return result;
        }

        /// <summary>
        /// Callers can await the returned task from the in-app browser.
        /// </summary>
        private Task ViewExternalLink(string url, string? analyticsAction = null)
        {
            // No analytics event is sent when the action text is null, empty or whitespace. The
            // link still opens.
            if (!string.IsNullOrWhiteSpace(analyticsAction))
            {
                // The check above guarantees a value here, so the null-forgiving operator only
                // satisfies the compiler.
                AnalyticsUtilities.SendExternalNavigationEvent(AnalyticsContext, analyticsAction!);
            }

            return AppNavigation.OpenInAppBrowser(url);
        }

        #endregion
    }
}

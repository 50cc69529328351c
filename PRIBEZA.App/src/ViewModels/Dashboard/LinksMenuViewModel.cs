/*
 * Builds the Links menu: a title followed by external-link items. Each item's command sends an
 * external-navigation analytics event labelled with the link it opens.
 */
using System;
using PRIBEZA.App.Models;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Menus;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Dashboard
{
    public class LinksMenuViewModel : BaseViewModel<LinksMenuViewModel>
    {
        ExtendedObservableCollection<MenuItemViewModel> _menuItems;
        /// <summary>
        /// The collection is created on the first read and reused afterwards, so each item and its
        /// command exist once per view model instance.
        /// </summary>
        public ExtendedObservableCollection<MenuItemViewModel> MenuItems => _menuItems ??= new ExtendedObservableCollection<MenuItemViewModel>
        {
            MenuItemViewModel.MakeMenuTitle("Links"),
            MenuItemViewModel.MakeMenuItem("myGov Inbox", "LinkBlackImage", Common.Links.External.MyGovInbox, new Command(() => ReportAnalyticsOnExternalLink("View myGov Inbox")), isExternalLink: true),
            MenuItemViewModel.MakeMenuItem("Visit PRIBEZA Online", "LinkBlackImage", Common.Links.PRIBEZA.OnlineServices.Home, new Command(() => ReportAnalyticsOnExternalLink("View PRIBEZA Online")), isExternalLink: true),
            MenuItemViewModel.MakeMenuItem("PRIBEZA tip-off", "LinkBlackImage", Common.Links.PRIBEZA.TipOff, new Command(() => ReportAnalyticsOnExternalLink("View PRIBEZA tip-off")), isExternalLink: true),
            MenuItemViewModel.MakeMenuItem("PRIBEZA calculators & tools", "LinkBlackImage", Common.Links.PRIBEZA.CalculatorsAndTools, new Command(() => ReportAnalyticsOnExternalLink("View PRIBEZA tools and calculators")), isExternalLink: true),
            MenuItemViewModel.MakeMenuItem("Visit pribeza.gov.au", "LinkBlackImage", Common.Links.PRIBEZA.Home, new Command(() => ReportAnalyticsOnExternalLink("View pribeza.gov.au")), isExternalLink: true)
        };
        
        /// <summary>
        /// Only forwards the analytics context factory to the base; all menu content comes from
        /// MenuItems.
        /// </summary>
        public LinksMenuViewModel(Func<AnalyticsContext> analyticsContext) : base(analyticsContext) { }
        /// <summary>
        /// Sends the base class's AnalyticsContext together with the action label. For example,
        /// tapping the tip-off item sends "View PRIBEZA tip-off".
        /// </summary>
        void ReportAnalyticsOnExternalLink(string action) => Utilities.AnalyticsUtilities.SendExternalNavigationEvent(AnalyticsContext, action);
    }
}

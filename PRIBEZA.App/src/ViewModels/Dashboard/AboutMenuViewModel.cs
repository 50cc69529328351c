/*
 * Builds a fixed menu for the About section. It has a title row followed by four entries, each
 * made with MakeMenuItem for a view type, labelled with that view's PageTitle and given null as
 * the last argument.
 */
using System;
using PRIBEZA.App.Models;
using PRIBEZA.App.ViewModels.Menus;
using PRIBEZA.App.Views.Dashboard;
using PRIBEZA.App.Views.Others;

namespace PRIBEZA.App.ViewModels.Dashboard
{
    /// <summary>
    /// Menu of the pages about the app.
    /// </summary>
    public class AboutMenuViewModel : BaseViewModel<AboutMenuViewModel>
    {
        /// <summary>
        /// The menu items, from the title down.
        /// </summary>
        public ExtendedObservableCollection<MenuItemViewModel> MenuItems { get; } = new ExtendedObservableCollection<MenuItemViewModel>
        {
            MenuItemViewModel.MakeMenuTitle(AboutMenuView.PageTitle),
            MenuItemViewModel.MakeMenuItem<OurCommitmentView>(OurCommitmentView.PageTitle, null),
            MenuItemViewModel.MakeMenuItem<DisclaimerAndPrivacyView>(DisclaimerAndPrivacyView.PageTitle, null),
            MenuItemViewModel.MakeMenuItem<CopyrightView>(CopyrightView.PageTitle, null),
            MenuItemViewModel.MakeMenuItem<LicensesAndAttributionsView>(LicensesAndAttributionsView.PageTitle, null)
        };

        /// <summary>
        /// The items come from the property initialiser, so the constructor only passes the
        /// analytics context factory to the base.
        /// </summary>
        public AboutMenuViewModel(Func<AnalyticsContext> analyticsContext) : base(analyticsContext)
        {
        }
    }
}

/*
 * Backs the commitment screen with two commands. One pushes the help and support page. The other
 * opens a tapped link in the in-app browser, sending an analytics event only for the Taxpayers'
 * Charter link.
 */
using PRIBEZA.App.Common;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Models;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views.Others;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Others
{
    public class OurCommitmentViewModel : BaseViewModel<OurCommitmentViewModel>
    {
        #region Constructors

        public OurCommitmentViewModel(Func<AnalyticsContext> analyticsContext) : base(analyticsContext)
        {
        }

        #endregion Constructors

        #region Public Properties

        public ICommand NavigateToUrlCommand => new Command(async args => await HandleNavigateToUrlCommand(args));

        public ICommand ShowHelpAndSupportCommand => new Command(async () => await AppNavigation.PushPage(new HelpAndSupportView(), true));

        #endregion Public Properties

        #region Private Methods

        private async Task HandleNavigateToUrlCommand(object args)
        {
            try
            {
                // Non-string parameters, including null, do nothing.
                if (args is string url)
                {
                    // Only this one link is tracked. Any other string still opens, with no event,
                    // and errors from either step are logged below.
                    if (url == Links.PRIBEZA.TaxpayersCharter)
                    {
                        AnalyticsUtilities.SendExternalNavigationEvent(AnalyticsContext, "View Taxpayers' Charter");
                    }

                    await AppNavigation.OpenInAppBrowser(url);
                }
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e, false);
            }
        }

        #endregion Private Methods
    }
}

/*
 * Backs the phone contact screen. One command dials a number by handing a tel: URI to the in-app
 * browser opener. The other opens a contact-information link. The dial command sends an analytics
 * event only for three listed numbers; the link command sends the same label for every link.
 */
using PRIBEZA.App.Common;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Models;
using PRIBEZA.App.Utilities;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Others
{
    public class PhoneUsViewModel : BaseViewModel<PhoneUsViewModel>
    {
        #region Public Properties

        public ICommand NavigateToUrlCommand => new Command(async args => await HandleNavigateToUrlCommand(args));

        public ICommand CallPhoneCommand => new Command(async args => await HandleCallUsCommand(args));

        #endregion Public Properties

        #region Constructors

        public PhoneUsViewModel(Func<AnalyticsContext> analyticsContext) : base(analyticsContext)
        {
        }

        #endregion Constructors

        #region Private Methods

        private async Task HandleCallUsCommand(object args)
        {
            // Only a string parameter is dialled; any other value does nothing.
            if (args is string number)
            {
                // Numbers outside these three cases send no event but are still dialled below.
                switch (number)
                {
                    case "132861":
                        AnalyticsUtilities.SendExternalNavigationEvent(AnalyticsContext, "Phone PRIBEZA for Individuals");
                        break;

                    case "132866":
                        AnalyticsUtilities.SendExternalNavigationEvent(AnalyticsContext, "Phone PRIBEZA for Business");
                        break;

                    case "131020":
                        AnalyticsUtilities.SendExternalNavigationEvent(AnalyticsContext, "Phone PRIBEZA for Superannuation");
                        break;
                }

                // Formats the original parameter into a URI, so a parameter of "132861" becomes
                // "tel:132861".
                await AppNavigation.OpenInAppBrowser(string.Format("tel:{0}", args));
            }
        }

        private async Task HandleNavigateToUrlCommand(object args)
        {
            try
            {
                // Any string opens, and each one is recorded under the single label below.
                if (args as string is string url)
                {
                    AnalyticsUtilities.SendExternalNavigationEvent(AnalyticsContext, "View PRIBEZA Contact Information");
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

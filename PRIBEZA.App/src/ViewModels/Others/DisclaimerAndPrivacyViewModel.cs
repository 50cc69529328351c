/*
 * Backs the disclaimer and privacy screen. It exposes a platform flag, a command that pushes the
 * settings page, and a command that opens a tapped link in the in-app browser. Before a link
 * opens, it is compared with seven known link constants. On a match, an external-navigation
 * analytics event with a readable label is sent through the context passed to the constructor; a
 * link that matches none of them opens with no event.
 */
using PRIBEZA.App.Common;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Models;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views.Others;
using PRIBEZA.App.Views.Settings;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Others
{
    public class DisclaimerAndPrivacyViewModel : BaseViewModel<DisclaimerAndPrivacyViewModel>
    {
        #region Constructors

        public DisclaimerAndPrivacyViewModel(Func<AnalyticsContext> analyticsContext) : base(analyticsContext)
        {
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Read from DeviceUtilities on every access, so the view can show Android-only content
        /// without the view model storing anything.
        /// </summary>
        public bool IsAndroid => DeviceUtilities.IsAndroid;

        public ICommand NavigateToSettingsCommand => new Command(async () => await AppNavigation.PushPage(new SettingsView(), true));

        /// <summary>
        /// The command parameter arrives untyped, and the handler decides whether to act on it.
        /// </summary>
        public ICommand NavigateToUrlCommand => new Command(async args => await HandleNavigateToUrlCommand(args));

        #endregion Public Properties

        #region Private Methods

        private async Task HandleNavigateToUrlCommand(object args)
        {
            try
            {
                // Only a string parameter is acted on; null or any other type does nothing.
                if (args is string url)
                {
                    // The chain below only chooses the analytics label, and at most one branch
                    // fires; the link is opened afterwards whether or not any constant matched.
                    if (url == Links.PRIBEZA.Disclaimer)
                    {
                        AnalyticsUtilities.SendExternalNavigationEvent(AnalyticsContext, "View disclaimer");
                    }
                    else if (url == Links.PRIBEZA.MyGovTerms)
                    {
                        AnalyticsUtilities.SendExternalNavigationEvent(AnalyticsContext, "View PRIBEZA myGov terms and conditions");
                    }
                    else if (url == Links.PRIBEZA.YourPrivacy)
                    {
                        AnalyticsUtilities.SendExternalNavigationEvent(AnalyticsContext, "View your privacy");
                    }
                    else if (url == Links.External.GoogleDataCentreLocations)
                    {
                        AnalyticsUtilities.SendExternalNavigationEvent(AnalyticsContext, "View Google's data centre locations");
                    }
                    else if (url == Links.External.GoogleMapsTerms)
                    {
                        AnalyticsUtilities.SendExternalNavigationEvent(AnalyticsContext, "View Google Maps terms of service");
                    }
                    else if (url == Links.External.GooglePartnerPrivacy)
                    {
                        AnalyticsUtilities.SendExternalNavigationEvent(AnalyticsContext, "View how Google uses information");
                    }
                    else if (url == Links.External.GooglePrivacy)
                    {
                        AnalyticsUtilities.SendExternalNavigationEvent(AnalyticsContext, "View Google privacy policy");
                    }

                    await AppNavigation.OpenInAppBrowser(url);
                }
            }
            catch (Exception e)
            {
                // Errors from analytics or the browser are logged here and not rethrown, so a
                // failed tap leaves the screen as it was.
                ServiceUtilities.Logging.LogError(e, false);
            }
        }
        #endregion Private Methods
    }
}

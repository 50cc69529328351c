/*
 * Drives the help and support list and keeps the availability of its feedback entry in step with
 * remote configuration. The constructor builds five fixed list entries and subscribes to the
 * configuration-changed event. HandleBackNavigation removes that handler again, so the two calls
 * must stay paired. A change event sets a flag and, only while this screen's view model is the
 * current page's binding context, applies the change at once on the main thread. Otherwise the
 * flag waits until the screen appears again, when a background fetch runs and then calls
 * UpdateConfiguration. That method clears the flag and recomputes the feedback entry.
 */
using PRIBEZA.App.Common;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.ListItems;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views.Feedback;
using PRIBEZA.App.Views.Others;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Others
{
    public class HelpAndSupportViewModel : BaseViewModel<HelpAndSupportViewModel>
    {
        #region Private Fields

        /// <summary>
        /// Set by every configuration-changed event and cleared by UpdateConfiguration, so a change
        /// that arrives while another page is shown is not lost.
        /// </summary>
        private bool _configurationHasChanged;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Bound by the view. UpdateFeatureStatus finds the feedback entry in this list by its
        /// exact display text.
        /// </summary>
        public List<ListPageItemModel> Items { get; set; }

        /// <summary>
        /// The parameter is turned into a ContactUsType by its string form, so the view passes enum
        /// member names such as Facebook or Twitter.
        /// </summary>
        public ICommand NavigateToSocialMediaCommand => new Command(async args => await HandleNavigateToSocialMedia(args));

        #endregion Public Properties

        #region Constructors

        public HelpAndSupportViewModel(Func<AnalyticsContext> analyticsContext) : base(analyticsContext)
        {
            // Three entries route through Navigate with a ContactUsType, which also sends
            // analytics; the phone and feedback entries push their pages directly and send no
            // event.
            Items = new List<ListPageItemModel>
            {
                new ListPageItemModel
                {
                    Primary = new ListPageItemModel.TextIconItem
                    {
                        Text = "Visit our website",
                        DescriptionText = "Before you contact us, check our website. It contains useful information that can save you time, money and stress.",
                        TapCommand = new Command(async () => await Navigate(ContactUsType.VisitUs))
                    }
                },
                new ListPageItemModel
                {
                    Primary = new ListPageItemModel.TextIconItem
                    {
                        Text = "PRIBEZA Community",
                        DescriptionText = "Ask questions, share your knowledge and discuss your experiences with us and our Community.",
                        TapCommand = new Command(async () => await Navigate(ContactUsType.PRIBEZACommunity))
                    }
                },
                new ListPageItemModel
                {
                    Primary = new ListPageItemModel.TextIconItem
                    {
                        Text = "PRIBEZA tip-off",
                        DescriptionText = "Report black economy, phoenix and tax evasion behaviour",
                        TapCommand = new Command(async () => await Navigate(ContactUsType.PRIBEZATipOff))
                    }
                },
                new ListPageItemModel
                {
                    Primary = new ListPageItemModel.TextIconItem
                    {
                        Text = "Phone us",
                        DescriptionText = "Contact us if you need assistance",
                        TapCommand = new Command(async () => await AppNavigation.PushPage(new PhoneUsView(), true))
                    }
                },
                new ListPageItemModel
                {
                    Primary = new ListPageItemModel.TextIconItem
                    {
                        Text = "Give feedback",
                        DescriptionText = "Help us improve the PRIBEZA app",
                        TapCommand = new Command(async () => await AppNavigation.PushPage(new FeedbackView(), true))
                    }
                }
            };

            // The handler keeps this instance reachable from the manager's event until
            // HandleBackNavigation unsubscribes it.
            RemoteConfigurationManager.ConfigurationChanged += ConfigurationChanged;
        }

        #endregion Constructors

        #region Public Methods

        public override void OnAppearing()
        {
            try
            {
                // On the first appearance the fetch is skipped; on later returns the fetch runs in
                // the background, and this method does not wait for it.
                if (!IsFirstLoad)
                {
                    FetchAndUpdateConfiguration();
                }

                base.OnAppearing();
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e, false);
            }
        }

        public async Task HandleBackNavigation()
        {
            try
            {
                // Unsubscribing comes before the pop, so a page that fails to pop still stops
                // receiving configuration events.
                RemoteConfigurationManager.ConfigurationChanged -= ConfigurationChanged;

                await AppNavigation.PopCurrentPage();
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e, false);
            }
        }

        /// <summary>
        /// Returns false when an update is required or the fetch throws, and true once the feature
        /// status has been refreshed. The progress overlay is hidden on every path.
        /// </summary>
        public override async Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None)
        {
            try
            {
                await RemoteConfigurationManager.Fetch();

                // When an update is required, the update message is shown, and the feedback entry
                // is not recomputed.
                if (RemoteConfigurationManager.AppUpdateRequired)
                {
                    await ServiceUtilities.Dialog.HideProgressOverlay();
                    await SystemMessageManager.DisplayUpdateRequired();
                    return false;
                }
                else
                {
                    UpdateFeatureStatus();
                    await ServiceUtilities.Dialog.HideProgressOverlay();

                    return true;
                }
            }
            catch (Exception e)
            {
                await ServiceUtilities.Dialog.HideProgressOverlay();
                ServiceUtilities.Logging.LogError(e, false);
                return false;
            }
            finally
            {
                // Runs after every return or catch, resetting the busy and stale flags on the main
                // thread, where bound properties are changed.
                ServiceUtilities.MainThread.BeginInvokeOnMainThread(() =>
                {
                    IsBusy = false;
                    DataStale = false;
                });
            }
        }

        #endregion Public Methods

        #region Private Methods

        private async Task HandleNavigateToSocialMedia(object contactUsType)
        {
            try
            {
                // A null parameter throws on ToString, and the catch logs it, so the tap does
                // nothing.
                var contactUs = contactUsType.ToString().GetEnumFromString<ContactUsType>();

                await Navigate(contactUs);
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e, false);
            }
        }

        private async Task Navigate(ContactUsType contactUs)
        {
            try
            {
                switch (contactUs)
                {
                    case ContactUsType.VisitUs:
                        await AppNavigation.OpenInAppBrowser(Links.PRIBEZA.Home);
                        AnalyticsUtilities.SendExternalNavigationEvent(AnalyticsContext, "Visit PRIBEZA home page");
                        break;

                    // The only case that pushes an in-app page, and it sends no analytics event.
                    case ContactUsType.PhoneUs:
                        await AppNavigation.PushPage(new PhoneUsView(), true);
                        break;

                    case ContactUsType.PRIBEZATipOff:
                        await AppNavigation.OpenInAppBrowser(Links.PRIBEZA.TipOff);
                        AnalyticsUtilities.SendExternalNavigationEvent(AnalyticsContext, "Tip Off PRIBEZA");
                        break;

                    case ContactUsType.Facebook:
                        await AppNavigation.OpenInAppBrowser(Links.External.Facebook);
                        AnalyticsUtilities.SendExternalNavigationEvent(AnalyticsContext, "Connect with Facebook");
                        break;

                    case ContactUsType.LinkedIn:
                        await AppNavigation.OpenInAppBrowser(Links.External.LinkedIn);
                        AnalyticsUtilities.SendExternalNavigationEvent(AnalyticsContext, "Connect with LinkedIn");
                        break;

                    case ContactUsType.Twitter:
                        await AppNavigation.OpenInAppBrowser(Links.External.Twitter);
                        AnalyticsUtilities.SendExternalNavigationEvent(AnalyticsContext, "Connect with Twitter");
                        break;

                    case ContactUsType.PRIBEZACommunity:
                        await AppNavigation.OpenInAppBrowser(Links.PRIBEZA.Community.Home);
                        AnalyticsUtilities.SendExternalNavigationEvent(AnalyticsContext, "Connect with PRIBEZA Community");
                        break;

                    // Values with no case, such as a parsing result this switch does not list, are
                    // ignored without error.
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e, false);
            }
        }

        private void ConfigurationChanged(object sender, EventArgs e)
        {
            try
            {
                _configurationHasChanged = true;

                // Applies the change now only if this screen is in front. The flag set above lets
                // OnAppearing pick the change up later if it is not.
                if (AppNavigation.CurrentPage?.BindingContext is HelpAndSupportViewModel)
                {
                    ServiceUtilities.MainThread.BeginInvokeOnMainThread(UpdateConfiguration);
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex, false);
            }
        }

        private void FetchAndUpdateConfiguration()
        {
            // Runs off the main thread so the network fetch does not block appearance. Its errors
            // are logged inside the task because nothing awaits it.
            Task.Run(async () =>
            {
                try
                {
                    await RemoteConfigurationManager.Fetch();

                    // The result is applied back on the main thread because it may show a dialog
                    // or change a bound list entry.
                    ServiceUtilities.MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        if (RemoteConfigurationManager.AppUpdateRequired)
                        {
                            await SystemMessageManager.DisplayUpdateRequired();
                        }
                        else
                        {
                            UpdateConfiguration();
                        }
                    });
                }
                catch (Exception e)
                {
                    ServiceUtilities.Logging.LogError(e, false);
                }
            });
        }

        private void UpdateConfiguration()
        {
            try
            {
                // Checking and clearing the flag first means repeated calls, from the event and
                // from OnAppearing, recompute the status only once per change.
                if (_configurationHasChanged)
                {
                    _configurationHasChanged = false;

                    UpdateFeatureStatus();
                }
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e, false);
            }
        }

        private void UpdateFeatureStatus()
        {
            try
            {
                // The lookup depends on the literal "Give feedback" matching the text set in the
                // constructor. If that text changes, the lookup finds nothing and the entry keeps
                // its current availability.
                var feedback = Items.FirstOrDefault(x => x.Primary.Text == "Give feedback");
                if (feedback != null)
                {
                    // The entry is available only when the feature status equals Enabled; any
                    // other status hides it.
                    feedback.IsAvailable = RemoteConfigurationManager.GetFeatureStatus(RemoteConfigurationFeature.Feedback) == RemoteConfigurationFeatureStatus.Enabled;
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

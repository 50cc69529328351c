/*
 * Routes all page navigation through one root CustomNavigationPage, wrapping each modal in its own
 * CustomNavigationPage, so the "current" navigation page is the top of the root's modal stack, or
 * the root itself when no modal is open. Push methods first run CanNavigateToPage, which can
 * cancel the push for onboarding, remote feature configuration or failed data loading, and then
 * ApplyExtraPageActions adds a help toolbar item. Pop methods show a loading overlay when the page
 * about to be revealed has stale data. Custom-scheme deep links are mapped to page factories; a
 * link that arrives before a dashboard is the root's first page is stored and replayed when
 * MainNavigationPage changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using PRIBEZA.App.Attributes;
using PRIBEZA.App.Common;
using PRIBEZA.App.Controls;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Managers.HelpContent;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Services;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels;
using PRIBEZA.App.Views;
using PRIBEZA.App.Views.Deductions.BackupShare;
using PRIBEZA.App.Views.Deductions.Trip;
using PRIBEZA.App.Views.Dashboard;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Page = Xamarin.Forms.Page;

namespace PRIBEZA.App
{
    public static class AppNavigation
    {
        #region Properties

        private static CustomNavigationPage _mainNavigationPage;

        /// <summary>
        /// Assigning a different root replays any link held in _pendingUriNavigation; the returned
        /// task is not awaited, so the setter returns before that navigation finishes.
        /// </summary>
        public static CustomNavigationPage MainNavigationPage
        {
            get => _mainNavigationPage;
            set
            {
                if (_mainNavigationPage != value)
                {
                    _mainNavigationPage = value;
                    NavigateToFromPribezaSchemeUri(_pendingUriNavigation);
                }
            }
        }

        /// <summary>
        /// Holds a deep link received while the root's first page was not a DashboardView;
        /// NavigateToFromPribezaSchemeUri clears it once a dashboard root handles a link.
        /// </summary>
        private static Uri _pendingUriNavigation;


        /// <summary>
        /// Resolved from ServiceContainer on every access rather than cached.
        /// </summary>
        public static IPopupNavigation PopupNavigation => ServiceContainer.Resolve<IPopupNavigation>();

        /// <summary>
        /// Builds a new list on each access; an entry matches when its Prefix equals the link's
        /// AbsolutePath under EqualsIgnoreCase, and its factory receives the full Uri.
        /// </summary>
        private static List<UriSchemaItem> UriSchemeNavItemMappings => new List<UriSchemaItem>
        {
            UriSchemaItem.Create<GPSTrackingView>("/myDeductions/GPSTracking", uri => new GPSTrackingView(uri)),
            UriSchemaItem.Create<VehicleView>("/myDeductions/Vehicle", uri => new VehicleView(uri)),
            UriSchemaItem.Create<BackupView>("/myDeductions/Backup", _ => new BackupView())
        };

        public static Page CurrentPage => CurrentNavigationPage()?.CurrentPage;

        #endregion

        #region Navigation Methods

        public static CustomNavigationPage GetRootNavigationPage()
        {
            return MainNavigationPage;
        }

        /// <summary>
        /// PushModal places CustomNavigationPage containers on the root's modal stack, so with
        /// three modals this returns index 1, the container under the top one; with one or no modal
        /// it returns the root. The as cast yields null for a modal of another type.
        /// </summary>
        public static CustomNavigationPage PreviousNavigationPage()
        {
            var rootNavigationPage = GetRootNavigationPage();
            var modalStackCount = rootNavigationPage.Navigation.ModalStack.Count;
            return modalStackCount > 1 
                ? rootNavigationPage.Navigation.ModalStack[modalStackCount - 2] as CustomNavigationPage
                : rootNavigationPage;
        }

        /// <summary>
        /// Returns the top modal container, or the root when no modal is open.
        /// </summary>
        public static CustomNavigationPage CurrentNavigationPage()
        {
            var rootNavigationPage = GetRootNavigationPage();
            return rootNavigationPage.Navigation.ModalStack.Any()
                ? rootNavigationPage.Navigation.ModalStack.Last() as CustomNavigationPage
                : rootNavigationPage;
        }

        /// <summary>
        /// Runs the navigation guard, then pushes onto either the current navigation page or the
        /// one beneath the top modal. With popPreviousPage, the page below the new one in the
        /// current navigation stack is then removed, so the new page replaces it. The retry lambda
        /// re-runs this push with the same page, animation and target flag. Exceptions are logged
        /// and not rethrown.
        /// </summary>
        public static async Task PushPage(Page page, bool animated = true, bool pushToPreviousNavigationPage = false, bool popPreviousPage = false)
        {
            try
            {
                if (await CanNavigateToPage(page, async () => await PushPage(page, animated, pushToPreviousNavigationPage)))
                {
                    await ApplyExtraPageActions(page);

                    if (pushToPreviousNavigationPage)
                    {
                        await PreviousNavigationPage().PushAsync(page, animated);
                    }
                    else
                    {
                        await CurrentNavigationPage().PushAsync(page, animated);
                    }

                    if (popPreviousPage)
                    {
                        PopPreviousPage();
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Pushes onto the navigation page beneath the top modal and then dismisses the modal, so
        /// the new page is visible once the modal closes. The push is not awaited, and without a
        /// try/catch any exception reaches the caller.
        /// </summary>
        public static async Task PushPageDismissModal(Page page, bool animated = false)
        {
            if (await CanNavigateToPage(page, async () => await PushPageDismissModal(page, animated)))
            {
                await ApplyExtraPageActions(page);

                PreviousNavigationPage().Navigation
                    .PushAsync(page);
                await PopModal(animated);
            }
        }

        /// <summary>
        /// Finds the first page in the current stack whose runtime type equals targetPageType
        /// exactly, so subclasses do not match. When none matches, nothing is pushed, although the
        /// help item has already been added.
        /// </summary>
        public static async Task PushPageOntoTargetPage(Page page, Type targetPageType)
        {
            if (await CanNavigateToPage(page, async () => await PushPageOntoTargetPage(page, targetPageType)))
            {
                await ApplyExtraPageActions(page);

                var targetPage = CurrentNavigationPage().Navigation.NavigationStack
                    .FirstOrDefault(x => x.GetType() == targetPageType);

                if (targetPage != null)
                {
                    await targetPage.Navigation.PushAsync(page);
                }
            }
        }

        /// <summary>
        /// Each modal gets its own CustomNavigationPage so further pages can be pushed inside it.
        /// On iOS, phones use FormSheet and other iOS devices use OverFullScreen.
        /// </summary>
        public static async Task PushModal(Page page, bool animated = true)
        {
            try
            {
                if (await CanNavigateToPage(page, async () => await PushModal(page, animated)))
                {
                    await ApplyExtraPageActions(page);

                    var modalContainer = new CustomNavigationPage(page);

                    if (DeviceUtilities.IsIOS)
                    {
                        modalContainer.On<iOS>().SetModalPresentationStyle(DeviceUtilities.IsPhone
                            ? UIModalPresentationStyle.FormSheet
                            : UIModalPresentationStyle.OverFullScreen);
                    }

                    await CurrentNavigationPage().Navigation.PushModalAsync(modalContainer, animated);
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Checks the top page of the navigation page that the dismissal will reveal and shows the
        /// overlay when that page is stale and won't show one itself. With no modal open,
        /// PreviousNavigationPage is the root, so the check looks at the root's top page, but
        /// nothing is popped.
        /// </summary>
        public static async Task PopModal(bool animated = true)
        {
            if (PreviousNavigationPage()?.Navigation.NavigationStack.LastOrDefault() is IDataInitialisation dataInitialisation
                && dataInitialisation.DataStale
                && !dataInitialisation.WillDisplayLoadingOverlay)
            {
                ServiceUtilities.Dialog.ShowLoadingOverlay();
            }

            var mainNavigation = GetRootNavigationPage().Navigation;

            if (mainNavigation.ModalStack.Any())
            {
                await mainNavigation.PopModalAsync(animated);
            }
        }

        #endregion

        #region Popup Methods

        /// <summary>
        /// Delegates to the resolved IPopupNavigation; popups are kept apart from the navigation
        /// and modal stacks used elsewhere.
        /// </summary>
        public static async Task PushPopup(PopupPage page, bool animate = true)
        {
            await PopupNavigation.PushAsync(page, animate);
        }

        public static async Task PopPopup()
        {
            await PopupNavigation.PopAsync();
        }

        #endregion

        #region PopPushPage Methods

        /// <summary>
        /// When a modal is open and its container holds a single page, popping inside it would
        /// leave it empty, so the whole modal is dismissed instead. Otherwise the current
        /// navigation page pops, showing the overlay first if the page beneath is stale.
        /// </summary>
        public static async Task PopCurrentPage()
        {
            if (GetRootNavigationPage().Navigation.ModalStack.Any() && CurrentNavigationPage().Navigation.NavigationStack.Count == 1)
            {
                await PopModal();
            }
            else
            {
                if (PreviousPage is IDataInitialisation dataInitialisation && dataInitialisation.DataStale)
                {
                    ServiceUtilities.Dialog.ShowLoadingOverlay();
                }
                await CurrentNavigationPage().PopAsync();
            }
        }

        /// <summary>
        /// Returns the second-from-top page of the current navigation stack, e.g. B for [A, B, C];
        /// null when the stack has one page or none.
        /// </summary>
        public static Page PreviousPage => CurrentNavigationPage()?.Navigation?.NavigationStack is var navigationStack
                                           && navigationStack != null
                                           && navigationStack.Count > 1
            ? navigationStack[navigationStack.Count - 2]
            : null;

        /// <summary>
        /// Dismisses modals one at a time until none remain (each PopModal may show the overlay),
        /// after which the current navigation page is the root, which is popped to its first page
        /// if deeper.
        /// </summary>
        public static async Task PopToRootPage()
        {
            var mainNavigation = GetRootNavigationPage().Navigation;

            while (mainNavigation.ModalStack.Any())
            {
                await PopModal();
            }

            var currentNavigation = CurrentNavigationPage().Navigation;

            if (currentNavigation.NavigationStack.Count > 1)
            {
                await currentNavigation.PopToRootAsync();
            }
        }

        /// <summary>
        /// Pops until the page is a modal and not the Help, Privacy, etc pages.
        /// </summary>
        public static async Task PopToModalPage()
        {
            // Acts only while a modal is open, popping that modal's container back to its first
            // page; the root stack is left alone.
            if (GetRootNavigationPage().Navigation.ModalStack.Any())
            {
                var currentNavigation = CurrentNavigationPage().Navigation;

                if (currentNavigation.NavigationStack.Count > 1)
                {
                    await currentNavigation.PopToRootAsync();
                }
            }
        }

        /// <summary>
        /// Removes the page without animation and does nothing when the current stack does not
        /// contain it.
        /// </summary>
        public static void PopTargetPage(Page targetPage)
        {
            var currentNavigation = CurrentNavigationPage().Navigation;

            if (currentNavigation.NavigationStack.Contains(targetPage))
            {
                currentNavigation.RemovePage(targetPage);
            }
        }

        /// <summary>
        /// Removes the page just below the visible one, e.g. [A, B, C] becomes [A, C]; stacks of
        /// one page are left unchanged.
        /// </summary>
        public static void PopPreviousPage()
        {
            var currentNavigation = CurrentNavigationPage().Navigation;
            var navigationStack = currentNavigation.NavigationStack;
            var navigationStackCount = navigationStack.Count;

            if (navigationStackCount > 1)
            {
                currentNavigation.RemovePage(navigationStack[navigationStackCount - 2]);
            }
        }

        /// <summary>
        /// Only the first exact type match is removed; the break also stops enumerating the stack
        /// right after it has been modified.
        /// </summary>
        public static void PopTargetPage(Type pageType)
        {
            foreach (var page in CurrentNavigationPage().Navigation.NavigationStack)
            {
                if (page.GetType() == pageType)
                {
                    PopTargetPage(page);
                    break;
                }
            }
        }

        /// <summary>
        /// Declared async void, so callers cannot await it; exceptions are caught and logged here.
        /// Removes the pages between the top and the target, then pops the top to reveal the
        /// target. For [Root, T, X, Y, Top] with target T: i=3 removes Y, i=2 removes X, i=1 finds
        /// T and stops, then PopCurrentPage shows T. If the target is absent, everything but the
        /// root and top is removed and the pop reveals the root.
        /// </summary>
        public static async void NavigateBackToPage(Type targetPage)
        {
            try
            {
                var currentNavigation = CurrentNavigationPage().Navigation;
                var navigationStackCount = currentNavigation.NavigationStack.Count;

                // Walking downwards keeps the remaining indices valid, because each removal is at
                // index i and lower entries do not move; stopping above 0 never removes the first
                // page.
                for (var i = navigationStackCount - 2; i > 0; i--)
                {
                    var page = currentNavigation.NavigationStack[i];

                    if (targetPage == page.GetType())
                    {
                        break;
                    }

                    currentNavigation.RemovePage(page);
                }

                await PopCurrentPage();
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }
        #endregion

        #region Browser Methods
        /// <summary>
        /// Handles only links with the expected scheme and host, compared in lower case, and
        /// selects a mapping by path. With a dashboard as the root's first page, it clears the
        /// pending link and pushes a new page unless the current page already has that type.
        /// Otherwise it stores the link and pops to the root; it is replayed when
        /// MainNavigationPage is next set to a different page.
        /// </summary>
        public static async Task NavigateToFromPribezaSchemeUri(Uri uri)
        {
            try
            {
                if (uri != null && (uri.Scheme?.ToLower() == "atogovau") && (uri?.Host.ToLower() == "mobileapp"))
                {
                    var navItemRef = UriSchemeNavItemMappings.FirstOrDefault(i => i.Prefix.EqualsIgnoreCase(uri.AbsolutePath));

                    if (navItemRef != null)
                    {
                        // The analytics event is skipped whenever a link is already pending, which
                        // includes the replay from the MainNavigationPage setter.
                        if (_pendingUriNavigation == null && navItemRef.PageType == typeof(BackupView))
                        {
                            AnalyticsUtilities.SendEvent(FeatureName.MyDeductions, EventName.NotificationSelect, new Dictionary<ParameterName, object> { { ParameterName.Type, "Back up Reminder" } });
                        }

                        if (MainNavigationPage?.Navigation?.NavigationStack?.FirstOrDefault() is DashboardView)
                        {
                            _pendingUriNavigation = null;

                            if (navItemRef.PageType != CurrentPage.GetType())
                            {
                                var page = navItemRef.CreatePage?.Invoke(uri);
                                if (page != null)
                                {
                                    await PushPage(page);
                                }
                            }
                        }
                        else
                        {
                            _pendingUriNavigation = uri;

                            await PopToRootPage();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Chooses one of the two store links by platform and opens it through OpenExternalApp.
        /// </summary>
        public static async Task OpenAppStore()
        {
            try
            {
                await OpenExternalApp(DeviceUtilities.OnPlatform<string>(Links.External.AppleAppStore, Links.External.GooglePlayStore));
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Telephone, email and app store links open in an external app; other URLs open in the
        /// in-app browser only when connected, otherwise a message dialog is shown. A malformed or
        /// relative url makes new Uri throw, and the exception is logged.
        /// </summary>
        public static async Task OpenInAppBrowser(string url, Action callback = null)
        {
            try
            {
                if (CanOpenExternalApp(url) || UrlUtilities.IsAppStore(url))
                {
                    await OpenExternalApp(url);
                }
                else if (HttpUtilities.IsConnected())
                {
                    var uri = new Uri(url);
                    await InAppBrowserUtilities.Open(uri.AbsoluteUri, callback);
                }
                else
                {
                    await ServiceUtilities.Dialog.ShowMessageDialog(MessageResources.MSG0017.GetMessage());
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        /// <summary>
        /// UriKind.Absolute makes relative strings throw before launching; launch and parse
        /// failures are logged, not rethrown.
        /// </summary>
        public static async Task OpenExternalApp(string url)
        {
            try
            {
                await Xamarin.Essentials.Launcher.OpenAsync(new Uri(url, UriKind.Absolute));
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        public static bool CanOpenExternalApp(string url)
        {
            return UrlUtilities.IsTelephone(url) || UrlUtilities.IsEmailAddress(url);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns false to cancel navigation. Onboarding is checked first. For IDataInitialisation
        /// pages, eligibility and data loading run only when data is stale, so fresh pages skip the
        /// eligibility check; other pages are always checked. The retry action is wrapped in a
        /// Command that runs it on the main thread and is handed to the data load. On failure, open
        /// popups are closed and the overlay is hidden; on success the overlay is left for the page
        /// to handle.
        /// </summary>
        private static async Task<bool> CanNavigateToPage(Page page, Action retryAction)
        {
            if (page is INavigationPrerequisite navigationPrerequisite
                && await navigationPrerequisite.OnboardingRequired())
            {
                return false;
            }

            if (page is IDataInitialisation dataInitialisation)
            {
                if (dataInitialisation.DataStale)
                {
                    ServiceUtilities.Dialog.ShowLoadingOverlay();

                    if (!await IsEligibleToNavigate(page))
                    {
                        await ServiceUtilities.Dialog.HideProgressOverlay();
                        return false;
                    }

                    if (!await dataInitialisation.InitialiseDataAsync(
                            new Command(() => ServiceUtilities.MainThread.BeginInvokeOnMainThread(retryAction)),
                            DataInitialisationOptions.None))
                    {
                        if (PopupNavigation.PopupStack.Any())
                        {
                            await PopupNavigation.PopAllAsync();
                        }

                        await ServiceUtilities.Dialog.HideProgressOverlay();
                        return false;
                    }
                }
            }
            else if (!await IsEligibleToNavigate(page))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds the Help toolbar item only to a CustomContentPage whose HelpScreenName has help
        /// content; this runs on every push, before the page is shown.
        /// </summary>
        private static async Task ApplyExtraPageActions(this Page page)
        {
            if (page is CustomContentPage contentPage
                && await HelpContentManager.PageHasHelp(contentPage.HelpScreenName))
            {
                contentPage.AddToolbarItem(ToolbarItemType.Help, contentPage.HelpScreenCommand);
            }
        }

        /// <summary>
        /// Pages without RemoteConfigurationAttribute are always eligible. For marked pages the
        /// configuration is fetched first, and a required app update blocks every one of them. A
        /// Disabled feature shows a message, and UpdateRequired asks whether to open the store;
        /// both return false, while any other status allows navigation.
        /// </summary>
        private static async Task<bool> IsEligibleToNavigate(Page page)
        {
            var remoteConfiguration = page.GetType().GetClassAttributeOfType<RemoteConfigurationAttribute>();

            if (remoteConfiguration != null)
            {
                await RemoteConfigurationManager.Fetch();

                if (RemoteConfigurationManager.AppUpdateRequired)
                {
                    await SystemMessageManager.DisplayUpdateRequired();
                    return false;
                }

                var configItemStatus = RemoteConfigurationManager.GetFeatureStatus(remoteConfiguration.Feature);

                switch (configItemStatus)
                {
                    case RemoteConfigurationFeatureStatus.Disabled:
                        await ServiceUtilities.Dialog.ShowMessageDialog(MessageResources.MSG0184.GetMessage());
                        return false;
                    case RemoteConfigurationFeatureStatus.UpdateRequired:
                        var navigateToAppStore = await ServiceUtilities.Dialog.ShowMessageDialog(MessageResources.MSG0186.GetMessage());

                        if (navigateToAppStore)
                        {
                            await OpenAppStore();
                        }
                        return false;
                }
            }

            return true;
        }

        #endregion
    }
}

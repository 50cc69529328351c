/*
 * Implements INavigationService by forwarding each call to the static AppNavigation helper, which
 * does the page, modal, popup and browser work. App links arrive as strings or URIs and are routed
 * to the app's custom-scheme handler; the other methods pass their arguments through unchanged.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Views.PopUpMessages;

namespace PRIBEZA.App.Services.Implementations
{
    class NavigationService : INavigationService
    {

        public void NavigateFromAppLink(string url)
        {
            // UriKind.Absolute makes a relative or malformed link throw UriFormatException here,
            // before any navigation happens.
            var uri = new Uri(url, UriKind.Absolute);
            NavigateFromAppLink(uri);
        }

        public void NavigateFromAppLink(Uri uri) => AppNavigation.NavigateToFromPribezaSchemeUri(uri);

        public async Task NavigateFromUrl(string url, string navigationTitle = null) =>
            await AppNavigation.OpenInAppBrowser(url);

        public async Task NavigateToPage(Page page, bool animated = true, bool pushToPreviousNavigationPage = false) =>
        await AppNavigation.PushPage(page, animated, pushToPreviousNavigationPage);

        public async Task NavigateToPageAndDismissModal(Page page) =>
        await AppNavigation.PushPageDismissModal(page);

        public async Task NavigateToModalPage(Page page) => await AppNavigation.PushModal(page);

        public void RemovePage(Page page) => AppNavigation.PopTargetPage(page);

        public void PopCurrentPage() => AppNavigation.PopCurrentPage();

        public void PopModal() => AppNavigation.PopModal();

        /// <summary>
        /// Shows a popup with a positive and a negative choice. The view receives tcs directly, and
        /// this method's task carries no value, so any answer has to come through that completion
        /// source.
        /// </summary>
        public async Task NavigateToPopUpMessages(
            string title,
            string description,
            string positiveResponseItem,
            string negativeResponseItem,
            TaskCompletionSource<bool> tcs)
        {
            await AppNavigation.PushPopup(new PopUpMessagesView(title,
                                                                description,
                                                                positiveResponseItem,
                                                                negativeResponseItem,
                                                                tcs));
        }
    }
}

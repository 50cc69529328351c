/*
 * Declares navigation from app links and URLs, page and modal pushes, a yes/no pop-up, and page
 * removal. Five calls return an awaitable Task, while the link handlers, RemovePage and the two
 * pops return void.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

namespace PRIBEZA.App.Services.Interfaces
{
    public interface INavigationService
    {
        // Hero Links and push notifications
        void NavigateFromAppLink(string url);

        void NavigateFromAppLink(Uri uri);

        Task NavigateFromUrl(string url, string navigationTitle = null);

        // general
        Task NavigateToPage(Page page, bool animated = true, bool pushToPreviousNavigationPage = false);

        Task NavigateToPageAndDismissModal(Page page);

        Task NavigateToModalPage(Page newPage);

        /// <summary>
        /// The chosen answer comes back through the caller's TaskCompletionSource, not through the
        /// returned Task.
        /// </summary>
        Task NavigateToPopUpMessages(string title, string description, string positiveResponseItem, string negativeResponseItem, TaskCompletionSource<bool> tsc);

        void RemovePage(Page page);

        // login navigation
        void PopCurrentPage();

        // forgot password
        void PopModal();
    }
}

/*
 * Opens URLs in a modal in-app browser and later closes every modal pushed since then, using the
 * navigation page recorded at the latest Open as the point to return to.
 */
using PRIBEZA.App.Controls;
using PRIBEZA.App.Services;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Views;
using System;
using System.Threading.Tasks;

namespace PRIBEZA.App.Utilities
{
    public class InAppBrowserUtilities
    {
        /// <summary>
        /// Shared across calls; each Open overwrites it, so CloseAll unwinds only to the page that
        /// was current at the most recent Open.
        /// </summary>
        static CustomNavigationPage _navigationPage;

        public static async Task Open(string url,
                                      Action action = null)
        {
            try
            {
                _navigationPage = AppNavigation.CurrentNavigationPage();
                await AppNavigation.PushModal(new InAppBrowserView(url, action), true);
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
            }
        }

        public static async Task CloseAll()
        {
            try
            {
                ServiceUtilities.FileSystem.DeleteAllFiles(Common.StoragePaths.WebViewDownloadTempPath);

                var currentNavigationPage = AppNavigation.CurrentNavigationPage();

                // Pops one modal at a time and re-reads the current page, stopping when the
                // recorded page is current again.
                while (currentNavigationPage != _navigationPage)
                {
                    await currentNavigationPage.Navigation.PopModalAsync();
                    currentNavigationPage = AppNavigation.CurrentNavigationPage();
                }
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
            }
        }

        public static bool IsFirstInAppBrowser() => _navigationPage.Navigation.ModalStack.Count <= 1;
    }
}

using System.Threading.Tasks;
using PRIBEZA.App.Controls;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.ViewModels.Startup;
using PRIBEZA.App.Views.Error;
using PRIBEZA.App.Views.Startup;
using Xamarin.Forms;

namespace PRIBEZA.App.Utilities
{
    /// <summary>
    /// Runs the work queued on the startup manager.
    /// </summary>
    public static class StartupUtility
    {
        /// <summary>
        /// Runs the queued security provider check. True when none was queued or the provider is
        /// installed; otherwise the security provider error screen is shown and false returned.
        /// </summary>
        public static async Task<bool> ExecuteGoogleSecurityProviderCheckAction()
        {
            if (StartupManager.DequeueActionItem(ActionItemType.AndroidSecurityProviderCheck) == null)
            {
                return true;
            }

            var status = await ServiceUtilities.Security.InstallSecurityProvider();

            if (status == SecurityProviderStatus.Installed)
            {
                return true;
            }

            await ServiceUtilities.Navigation.NavigateToPage(new SecurityProviderErrorView(status));
            return false;
        }

        /// <summary>
        /// Runs the startup actions on the startup screen, bringing a new one up as the root page
        /// when it is not already shown. Does nothing while a run is under way.
        /// </summary>
        public static async Task ExecuteStartupActions()
        {
            if (StartupManager.HasActionedStartup)
            {
                return;
            }

            StartupManager.HasActionedStartup = true;

            if (!(AppNavigation.CurrentPage is StartupView startupView))
            {
                startupView = new StartupView(false);
                AppNavigation.MainNavigationPage = new CustomNavigationPage(startupView);
                Application.Current.MainPage = AppNavigation.MainNavigationPage;
            }

            await ((StartupViewModel)startupView.BindingContext).ExecuteStartupActions();
        }
    }
}

/*
 * Lists licence and attribution names for the current platform and opens the matching link. The
 * list shows the value names of the iOS or Android enum, chosen by DeviceUtilities.OnPlatform. A
 * tapped name is parsed back into that same enum, and its GetLink result opens in the in-app
 * browser.
 */
using PRIBEZA.App.Common;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Utilities;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Others
{
    public class LicensesAndAttributionsViewModel : BaseViewModel<LicensesAndAttributionsViewModel>
    {
        #region Public Properties

        public ICommand NavigateToUrlCommand => new Command<string>(async (linkName) => await HandleNavigateToUrlCommand(linkName));

        /// <summary>
        /// Each read builds a new collection from the enum's value names, in the order
        /// GetListOfEnumValues returns them. The view receives plain strings, not enum values.
        /// </summary>
        public ObservableCollection<string> LicensesAndAttributions => new ObservableCollection<string>(DeviceUtilities.OnPlatform(typeof(LicensesAndAttributionsiOS), typeof(LicensesAndAttributionsAndroid)).GetListOfEnumValues());

        #endregion Public Properties

        #region Private Methods

        private async Task HandleNavigateToUrlCommand(string linkName)
        {
            // The name is parsed with the same platform's enum that the list was built from.
            await AppNavigation.OpenInAppBrowser(EnumExtensions.GetEnumFromString(DeviceUtilities.OnPlatform(typeof(LicensesAndAttributionsiOS), typeof(LicensesAndAttributionsAndroid)), linkName).GetLink());
        }

        #endregion Private Methods
    }
}

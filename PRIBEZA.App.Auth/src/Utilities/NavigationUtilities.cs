using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PRIBEZA.App.Auth.Utilities
{
    /// <summary>
    /// Auth's screens are pushed inside the topmost modal page (the app's task load view), and
    /// the flow ends by popping that modal.
    /// </summary>
    internal static class NavigationUtilities
    {
        private static INavigation Navigation
        {
            get
            {
                var navigation = Application.Current.MainPage.Navigation;
                return navigation.ModalStack.LastOrDefault()?.Navigation ?? navigation;
            }
        }

        internal static Task PushAsync(Page page) => Navigation.PushAsync(page);

        internal static Task PopAsync() => Navigation.PopAsync();

        internal static Task PushModalAsync(Page page) => Application.Current.MainPage.Navigation.PushModalAsync(page);

        internal static Task PopModalAsync() => Application.Current.MainPage.Navigation.PopModalAsync();
    }
}

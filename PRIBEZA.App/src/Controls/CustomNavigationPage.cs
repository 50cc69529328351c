using Xamarin.Forms;

namespace PRIBEZA.App.Controls
{
    /// <summary>
    /// The navigation page that hosts the app's pages; the platform renderer draws its bar and
    /// back button from the pages' CustomContentPage settings.
    /// </summary>
    public class CustomNavigationPage : NavigationPage
    {
        public CustomNavigationPage(Page root) : base(root)
        {
        }
    }
}

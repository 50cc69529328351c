// Stand-in for Rg.Plugins.Popup's PopupPage (package not served here): a content page shown over
// the current page by IPopupNavigation.
using Rg.Plugins.Popup.Animations;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    /// <summary>
    /// A page shown above the navigation stack.
    /// </summary>
    public class PopupPage : ContentPage
    {
        /// <summary>
        /// The animation used when the page is shown and hidden.
        /// </summary>
        public IPopupAnimation Animation { get; set; }

        /// <summary>
        /// Whether the page keeps clear of the system bars.
        /// </summary>
        public bool HasSystemPadding { get; set; }
    }
}

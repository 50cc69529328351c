using PRIBEZA.App.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace PRIBEZA.App.Controls
{
    /// <summary>
    /// Base pop-up page. Its padding comes from GetPagePadding, which pop-ups override.
    /// </summary>
    public class CustomPopupPage : PopupPage
    {
        /// <summary>
        /// The padding for the given page style; none unless a pop-up overrides it.
        /// </summary>
        public virtual Thickness GetPagePadding(PageStyle type = PageStyle.Default)
        {
            return new Thickness(0);
        }

        protected override void OnAppearing()
        {
            Padding = GetPagePadding();
            base.OnAppearing();
        }
    }
}

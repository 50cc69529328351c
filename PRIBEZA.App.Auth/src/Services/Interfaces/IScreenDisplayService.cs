/*
 * Supplies platform layout insets, top view margins and safe area padding, as Xamarin.Forms
 * Thickness values.
 */
using Xamarin.Forms;

namespace PRIBEZA.App.Auth.Services.Interfaces
{
    #region Internal Interfaces
    internal interface IScreenDisplayService
    {
        #region Methods
        Thickness GetTopViewLayoutMargins();

        Thickness GetSafeAreaPadding();
        #endregion
    }
    #endregion
}

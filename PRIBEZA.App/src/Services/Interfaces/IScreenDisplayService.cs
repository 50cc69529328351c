/*
 * Supplies safe-area padding and top layout margins as Xamarin.Forms Thickness values.
 */
using Xamarin.Forms;

namespace PRIBEZA.App.Services.Interfaces
{
    public interface IScreenDisplayService
    {
        Thickness GetSafeAreaPadding();

        Thickness GetTopViewLayoutMargins();
    }
}

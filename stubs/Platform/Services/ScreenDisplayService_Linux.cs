// Stands in for PRIBEZA.App.Droid's ScreenDisplayService: the screen has no notch, so no insets.
using PRIBEZA.App.Services.Interfaces;
using Xamarin.Forms;

namespace PRIBEZA.App.Linux.Services
{
    /// <summary>
    /// The screen's safe area.
    /// </summary>
    public partial class ScreenDisplayService_Linux : IScreenDisplayService
    {
        public Thickness GetSafeAreaPadding() => new Thickness(0);

        public Thickness GetTopViewLayoutMargins() => new Thickness(0);
    }
}

using AndroidX.Core.View;
using AndroidX.Lifecycle;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Utilities;
using ViewGroup = Android.Views.ViewGroup;
using WindowManagerLayoutParams = Android.Views.WindowManagerLayoutParams;

[assembly: Xamarin.Forms.Dependency(typeof(PRIBEZA.App.Droid.Services.ScreenDisplayService))]
namespace PRIBEZA.App.Droid.Services
{
    /// <summary>
    /// Android needs no extra padding here; both insets are zero.
    /// </summary>
    internal class ScreenDisplayService : IScreenDisplayService
    {
        public Xamarin.Forms.Thickness GetSafeAreaPadding()
        {
            // No safe area to account for on Android
            return new Xamarin.Forms.Thickness(0);
        }

        public Xamarin.Forms.Thickness GetTopViewLayoutMargins()
        {
            // No additional margin to account for on Android
            return new Xamarin.Forms.Thickness(0);
        }
    }
}

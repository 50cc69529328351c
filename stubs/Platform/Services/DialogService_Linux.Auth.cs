// Stands in for PRIBEZA.App.Auth.Droid's DialogService (Android progress dialog): the loading
// overlay is a line over the page on the text screen.
using Xamarin.Forms;

namespace PRIBEZA.App.Linux.Services
{
    public partial class DialogService_Linux : Auth.Services.Interfaces.IDialogService
    {
        void Auth.Services.Interfaces.IDialogService.ShowLoadingOverlay(string loadingText) =>
            Device.BeginInvokeOnMainThread(() => LinuxDevice.Current.Screen.Overlay = loadingText ?? string.Empty);

        void Auth.Services.Interfaces.IDialogService.HideLoadingOverlay() =>
            Device.BeginInvokeOnMainThread(() => LinuxDevice.Current.Screen.Overlay = null);
    }
}

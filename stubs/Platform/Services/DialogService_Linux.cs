// Stands in for PRIBEZA.App.Droid's DialogService_Android (toasts and the loading overlay); the
// dialogs themselves come from the shared DialogService.
using System.Threading.Tasks;
using PRIBEZA.App.Services.Implementations;
using Xamarin.Forms;

namespace PRIBEZA.App.Linux.Services
{
    /// <summary>
    /// Toasts show as lines above the page; the loading overlay as a line over it.
    /// </summary>
    public partial class DialogService_Linux : DialogService
    {
        public override void ShowToastMessage(string message) => LinuxDevice.Current?.Notice($"toast: {message}");

        /// <summary>
        /// Shows the overlay; with a task, until it ends and the delay has passed.
        /// </summary>
        public override async Task ShowLoadingOverlay(Task task, string loadingText, int millisecondsToDelayHidingOverlay, bool showActualProgress)
        {
            await SetOverlay(loadingText ?? string.Empty);
            if (task != null)
            {
                try
                {
                    await task;
                    await Task.Delay(millisecondsToDelayHidingOverlay);
                }
                finally
                {
                    await HideProgressOverlay();
                }
            }
        }

        public override Task<bool> UpdateLoadingOverlay(string loadingText) => SetOverlay(loadingText);

        public override Task<bool> UpdateLoadingOverlay(string loadingText, float progressPercent) => SetOverlay($"{loadingText} {progressPercent * 100:0}%");

        public override async Task<bool> UpdateLoadingOverlay(string loadingText, float progressPercent, int pauseMilliseconds, bool smoothProgressOverPause)
        {
            await UpdateLoadingOverlay(loadingText, progressPercent);
            await Task.Delay(pauseMilliseconds);
            return true;
        }

        public override Task<bool> HideProgressOverlay() => SetOverlay(null);

        private static Task<bool> SetOverlay(string text) => Device.InvokeOnMainThreadAsync(() =>
        {
            LinuxDevice.Current.Screen.Overlay = text;
            return true;
        });
    }
}

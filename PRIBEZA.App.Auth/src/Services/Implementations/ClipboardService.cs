/*
 * Copies text to the device clipboard, passing it straight to Xamarin.Essentials and returning
 * that task.
 */
using System.Threading.Tasks;
using PRIBEZA.App.Auth.Services.Interfaces;
using Xamarin.Essentials;

namespace PRIBEZA.App.Auth.Services.Implementations
{
    class ClipboardService : IClipboardService
    {
        #region Methods
        public Task SetTextAsync (string text) => Clipboard.SetTextAsync(text);
        #endregion
    }
}

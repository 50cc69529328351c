// Stands in for PRIBEZA.App.Auth.Droid's BiometricService (Android biometric prompt): the machine's
// sensor is a prompt on the text screen, answered to succeed or cancel.
using System.Threading.Tasks;
using PRIBEZA.App.Auth.Services.Interfaces;
using Xamarin.Forms;

namespace PRIBEZA.App.Linux.Services
{
    public partial class BiometricService_Linux : Auth.Services.Interfaces.IBiometricService
    {
        public BiometricStatus Status => BiometricStatus.Enrolled;

        /// <summary>
        /// Asks on the screen; the accept answer is a matching fingerprint, the other the
        /// fallback when one is offered, else a cancel.
        /// </summary>
        public async Task<BiometricResult> Authenticate(string titleText, string subtitleText, string fallbackText, string cancelText)
        {
            var negative = string.IsNullOrWhiteSpace(fallbackText) ? cancelText : fallbackText;
            var matched = await Device.InvokeOnMainThreadAsync(() => Application.Current.MainPage.DisplayAlert(titleText, subtitleText, "Touch sensor", negative));
            return matched ? BiometricResult.Successful : negative == fallbackText ? BiometricResult.FallbackRequested : BiometricResult.Cancelled;
        }
    }
}

using System;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Auth.Utilities;
using Xamarin.Forms;

namespace PRIBEZA.App.Auth.ViewModels
{
    /// <summary>
    /// Behind the quick login enabled screen: leaving it ends the flow, which has succeeded.
    /// </summary>
    internal class BiometricEnrolmentSuccessViewModel : BaseViewModel
    {
        private readonly TaskCompletionSource<bool> _taskCompletionSource;

        internal BiometricEnrolmentSuccessViewModel(TaskCompletionSource<bool> taskCompletionSource)
        {
            _taskCompletionSource = taskCompletionSource;
        }

        #region Commands
        public ICommand ContinueCommand => new Command(async () => await Finish());

        /// <summary>
        /// Back or dismiss ends the flow the same way as Continue.
        /// </summary>
        public ICommand CancelCommand => new Command(async () => await Finish());
        #endregion

        private async Task Finish()
        {
            try
            {
                await NavigationUtilities.PopModalAsync();
                _taskCompletionSource.TrySetResult(Auth.Token != null);
            }
            catch (Exception exception)
            {
                ServiceUtilities.Logging.LogError(exception);
            }
        }
    }
}

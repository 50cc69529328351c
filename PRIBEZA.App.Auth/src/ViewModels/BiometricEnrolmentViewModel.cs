using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Auth.Common;
using PRIBEZA.App.Auth.Configuration;
using PRIBEZA.App.Auth.Extensions;
using PRIBEZA.App.Auth.Managers;
using PRIBEZA.App.Auth.Services.Interfaces;
using PRIBEZA.App.Auth.Utilities;
using PRIBEZA.App.Auth.Views;
using Xamarin.Forms;

namespace PRIBEZA.App.Auth.ViewModels
{
    /// <summary>
    /// Behind the quick login offer. Continue checks the device's biometrics, asks for them,
    /// issues the credentials and turns quick login on; Skip leaves it off.
    /// </summary>
    internal class BiometricEnrolmentViewModel : BaseViewModel
    {
        #region Fields
        private readonly BiometricEnrolmentType _type;
        private readonly string _source;
        private readonly TaskCompletionSource<bool> _taskCompletionSource;
        #endregion

        #region Constructor
        internal BiometricEnrolmentViewModel(BiometricEnrolmentType type, string source, TaskCompletionSource<bool> taskCompletionSource)
        {
            _type = type;
            _source = source;
            _taskCompletionSource = taskCompletionSource;
        }
        #endregion

        #region Commands
        /// <summary>
        /// Sets up quick login: a device status or biometric result that does not allow it, or a
        /// failure while issuing the credentials, shows the enrolment error screen; success shows
        /// the success screen.
        /// </summary>
        public ICommand ContinueCommand => new Command(async () =>
        {
            try
            {
                var status = ServiceUtilities.Biometric.Status;
                if (status != BiometricStatus.Enrolled && status != BiometricStatus.Unknown)
                {
                    await NavigationUtilities.PushAsync(new BiometricEnrolmentErrorView<BiometricStatus>(status, _taskCompletionSource));
                    return;
                }

                var result = await ServiceUtilities.Biometric.Authenticate("Set up quick login", DeviceUtilities.OnPlatform("Verify your identity to set up quick login", "Verify your biometric"), null, "Cancel");
                if (result == BiometricResult.Cancelled)
                {
                    return;
                }

                if (result != BiometricResult.Successful)
                {
                    await NavigationUtilities.PushAsync(new BiometricEnrolmentErrorView<BiometricResult>(result, _taskCompletionSource));
                    return;
                }

                try
                {
                    DialogUtilities.ShowLoadingOverlay(true);
                    await CredentialManager.CreateCredentials(Auth.Token);
                    Settings.LocalAuthenticationEnabled = true;
                    Settings.RepromptLocalAuthentication = false;
                    AnalyticsUtilities.SendEvent(EventName.BiometricsEnable, new Dictionary<ParameterName, object> { { ParameterName.Type, _type.GetDescription() }, { ParameterName.Source, _source } });
                    ServiceUtilities.Dialog.HideLoadingOverlay();

                    await NavigationUtilities.PushAsync(new BiometricEnrolmentSuccessView(_taskCompletionSource));
                }
                catch (Exception exception)
                {
                    ServiceUtilities.Dialog.HideLoadingOverlay();
                    await NavigationUtilities.PushAsync(new BiometricEnrolmentErrorView<Exception>(exception, _taskCompletionSource));
                }
            }
            catch (Exception exception)
            {
                ServiceUtilities.Logging.LogError(exception);
            }
        });

        /// <summary>
        /// Skips set up: skipping the first offer leaves one more offer for the next login, skipping
        /// that one stops the offers. The login itself has succeeded, so the result is whether a
        /// token is held.
        /// </summary>
        public ICommand CancelCommand => new Command(async () =>
        {
            try
            {
                if (_type != BiometricEnrolmentType.Settings)
                {
                    Settings.RepromptLocalAuthentication = _type == BiometricEnrolmentType.InitialPrompt;
                }

                await NavigationUtilities.PopModalAsync();
                _taskCompletionSource.TrySetResult(Auth.Token != null);
            }
            catch (Exception exception)
            {
                ServiceUtilities.Logging.LogError(exception);
            }
        });
        #endregion
    }
}

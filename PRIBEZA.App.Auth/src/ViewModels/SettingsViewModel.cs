using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PRIBEZA.App.Auth.Common;
using PRIBEZA.App.Auth.Configuration;
using PRIBEZA.App.Auth.Utilities;
using PRIBEZA.App.Auth.Views;
using Xamarin.Forms;

namespace PRIBEZA.App.Auth.ViewModels
{
    /// <summary>
    /// Behind the secure login settings: turning quick login off takes effect at once; turning it
    /// on runs a browser login from Settings, which then sets quick login up.
    /// </summary>
    internal class SettingsViewModel : BaseViewModel
    {
        #region Properties
        public bool LocalAuthenticationEnabled
        {
            get => Settings.LocalAuthenticationEnabled;
            set
            {
                if (value == Settings.LocalAuthenticationEnabled)
                {
                    return;
                }

                if (value)
                {
                    Enable();
                }
                else
                {
                    Settings.LocalAuthenticationEnabled = false;
                    AnalyticsUtilities.SendEvent(EventName.BiometricsDisable, new Dictionary<ParameterName, object> { { ParameterName.Source, "Settings" } });
                    TriggerPropertyChanged();
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Shows the login in its own modal; when it ends the switch shows the outcome.
        /// </summary>
        private async void Enable()
        {
            try
            {
                var taskCompletionSource = new TaskCompletionSource<bool>();
                await NavigationUtilities.PushModalAsync(new NavigationPage(new ExternalAuthenticationView(AuthenticationType.ExternalAuthentication, "Settings", Settings.UserIdentity, false, false, true, taskCompletionSource)));
                await taskCompletionSource.Task;
            }
            catch (Exception exception)
            {
                ServiceUtilities.Logging.LogError(exception);
            }

            TriggerPropertyChanged(nameof(LocalAuthenticationEnabled));
        }
        #endregion
    }
}

/*
 * Maps a security provider status to a short label and a longer message for an error page.
 * Initialise sets both texts from a switch over the status. The constructor calls Initialise
 * first. CheckAvailability calls it again after each retry that fails to install. The Enable
 * command retries the installation. On Installed, the page is popped. Any other status redraws the
 * page with the new texts and sends the screen view event again.
 */
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Utilities;
using static PRIBEZA.App.Utilities.ServiceUtilities;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Error
{
    public class SecurityProviderErrorViewModel : BaseViewModel<SecurityProviderErrorViewModel>
    {
        private string _statusDescription;
        private FormattedString _errorDescription;

        public string StatusDescription
        {
            get => _statusDescription;
            set
            {
                // The setter raises a notification only when the value changes. So when a retry
                // returns the same status, it sets the same string and does not redraw.
                if (_statusDescription != value)
                {
                    _statusDescription = value;
                    TriggerPropertyChanged(nameof(StatusDescription));
                }
            }
        }

        public FormattedString ErrorDescription
        {
            get => _errorDescription;
            set
            {
                // This compares by reference, so a freshly converted FormattedString always counts
                // as a change and always notifies.
                if (_errorDescription != value)
                {
                    _errorDescription = value;
                    TriggerPropertyChanged(nameof(ErrorDescription));
                }
            }
        }

        public SecurityProviderErrorViewModel(Func<AnalyticsContext> analyticsContext, SecurityProviderStatus status) : base(analyticsContext)
        {
            Initialise(status);
        }

        /// <summary>
        /// Each case sets both properties, so the label and the message always describe the same
        /// status. For example, GooglePlayServicesMissing gives "Missing" with MSG0127.
        /// </summary>
        private void Initialise(SecurityProviderStatus status)
        {
            switch (status)
            {
                case SecurityProviderStatus.GooglePlayServicesInvalid:
                    StatusDescription = "Invalid";
                    ErrorDescription = MessageResources.MSG0126.GetMessage().Description.ToFormattedString();
                    break;
                case SecurityProviderStatus.GooglePlayServicesUpdating:
                    StatusDescription = "Updating";
                    ErrorDescription = MessageResources.MSG0125.GetMessage().Description.ToFormattedString();
                    break;
                case SecurityProviderStatus.GooglePlayServicesDisabled:
                    StatusDescription = "Disabled";
                    ErrorDescription = MessageResources.MSG0128.GetMessage().Description.ToFormattedString();
                    break;
                case SecurityProviderStatus.GooglePlayServicesMissing:
                    StatusDescription = "Missing";
                    ErrorDescription = MessageResources.MSG0127.GetMessage().Description.ToFormattedString();
                    break;
                case SecurityProviderStatus.GooglePlayServicesUpdateRequired:
                    StatusDescription = "Update Required";
                    ErrorDescription = MessageResources.MSG0130.GetMessage().Description.ToFormattedString();
                    break;
                // Failed and any unlisted status, including Installed if passed here, show the
                // generic "Error" text.
                case SecurityProviderStatus.Failed:
                default:
                    StatusDescription = "Error";
                    ErrorDescription = MessageResources.MSG0129.GetMessage().Description.ToFormattedString();
                    break;
            }
        }

        /// <summary>
        /// The getter builds a new command on every read. Each tap runs a separate install attempt.
        /// </summary>
        public ICommand EnableCommand => new Command(async () =>
        {
            await CheckAvailability();
        });

        /// <summary>
        /// InstallSecurityProvider returns the new status. Only Installed leaves the page. Every
        /// other result, including Failed, calls Initialise again.
        /// </summary>
        private async System.Threading.Tasks.Task CheckAvailability()
        {
            try
            {
                var status = await ServiceUtilities.Security.InstallSecurityProvider();
                switch (status)
                {
                    case SecurityProviderStatus.Installed:
                        await AppNavigation.PopCurrentPage();
                        break;
                    default:
                        Initialise(status);
                        // The screen view event is sent again, because the status shown on the
                        // screen has just changed.
                        AnalyticsUtilities.SendScreenViewEvent(AnalyticsContext);
                        break;
                }
            }
            catch (Exception ex)
            {
                // If the install call throws, the error is logged and the current texts stay as
                // they were.
                Logging.LogError(ex);
            }
        }
    }
}

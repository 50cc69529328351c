/*
 * Supplies the biometric wording for the login onboarding page. It uses the description reported
 * by Biometric and falls back to a platform default when that is null or empty.
 */
using PRIBEZA.App.Models;
using PRIBEZA.App.Utilities;
using System;
using static PRIBEZA.App.Utilities.ServiceUtilities;

namespace PRIBEZA.App.ViewModels.AppOnboarding
{
    public class LoginOnboardingViewModel : BaseOnboardingContentViewModel<LoginOnboardingViewModel>
    {
        public string BiometricDescription { get; set; }
        public LoginOnboardingViewModel(Func<AnalyticsContext> analyticsContext, bool isFirstLoad) : base(analyticsContext, isFirstLoad)
        {
            var biometricDescription = Biometric.Description;

            // When nothing is reported, Android falls back to "biometrics" and every other
            // platform to "Face ID".
            if (string.IsNullOrEmpty(biometricDescription))
            {
                BiometricDescription = DeviceUtilities.IsAndroid ? "biometrics" : "Face ID";
            }
            else
            {
                BiometricDescription = biometricDescription;
            }
        }
    }
}

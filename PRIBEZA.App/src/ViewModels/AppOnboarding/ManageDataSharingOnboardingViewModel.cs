/*
 * Backs the data-sharing onboarding page with two toggles, usage data and crash reports, both
 * defaulting to on. The constructor decides whether the usage toggle is shown and loads its saved
 * value. The onboarding flow calls Save through ISavable; it writes the choices to Settings and
 * applies them to analytics and App Center crash reporting. Errors in either step are logged and
 * swallowed, so the flow carries on.
 */
using PRIBEZA.App.Configuration;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Models;
using PRIBEZA.App.Utilities;
using Microsoft.AppCenter.Crashes;
using System;
using System.Threading.Tasks;
using static PRIBEZA.App.Utilities.ServiceUtilities;

namespace PRIBEZA.App.ViewModels.AppOnboarding
{
    using Settings = PRIBEZA.App.Configuration.Settings;

    public class ManageDataSharingOnboardingViewModel : BaseOnboardingContentViewModel<ManageDataSharingOnboardingViewModel>, ISavable
    {
        /// <summary>
        /// Stays false when the constructor's lookup throws, which hides the usage toggle.
        /// </summary>
        private bool _displaySendUsageData;
        private bool _sendUsageData = true;
        /// <summary>
        /// This value is not loaded from Settings, so the page always starts with crash reports on.
        /// </summary>
        private bool _sendCrashReports = true;

        public ManageDataSharingOnboardingViewModel(Func<AnalyticsContext> analyticsContext, bool isFirstLoad) : base(analyticsContext, isFirstLoad)
        {
            try
            {
                // Only show the "send anonymous usage data" option if the user has not already selected this option in the first launch analytics opt-in prompt and if using iOS
                _displaySendUsageData = DeviceUtilities.IsIOS && !Settings.HasUserSelectedOptionAnalyticsPrompt;

                // Get default values from Settings
                _sendUsageData = Settings.SendUsageData;
            }
            catch (Exception ex)
            {
                // On failure the fields keep their defaults: the usage toggle is hidden and its
                // value is true.
                Logging.LogError(ex);
            }
        }

        /// <summary>
        /// The crash-report choice is stored on every call, but the usage choice only when its
        /// toggle was shown.
        /// </summary>
        public async Task Save()
        {
            try
            {
                // store send usage data setting
                if (DisplaySendUsageData)
                {
                    Settings.SendUsageData = SendUsageData;
                    // Marking the prompt as answered means the next time this view model is built
                    // the usage toggle stays hidden.
                    Settings.HasUserSelectedOptionAnalyticsPrompt = true;
                    ServiceUtilities.Analytics.SetEnabled(SendUsageData);
                }

                // store crash reporting settings
                Settings.CrashReportingEnabled = SendCrashReports;
                // The local setting is written before this await, so it is kept even if the SDK
                // call throws.
                await Crashes.SetEnabledAsync(SendCrashReports);

                // Reported after the SDK change, with the crash-report value as the enabled flag.
                AnalyticsUtilities.SendEnabledEvent(AnalyticsContext, SendCrashReports, "Crash reporting");

            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }

        }

        public bool DisplaySendUsageData
        {
            get => _displaySendUsageData;
            set
            {
                // Notifies only on a real change, and the same holds for the two setters below.
                if (_displaySendUsageData != value)
                {
                    _displaySendUsageData = value;
                    TriggerPropertyChanged(nameof(DisplaySendUsageData));
                }
            }
        }

        public bool SendUsageData
        {
            get => _sendUsageData;
            set
            {
                if (_sendUsageData != value)
                {
                    _sendUsageData = value;
                    TriggerPropertyChanged(nameof(SendUsageData));
                }
            }
        }

        public bool SendCrashReports
        {
            get => _sendCrashReports;
            set
            {
                if (_sendCrashReports != value)
                {
                    _sendCrashReports = value;
                    TriggerPropertyChanged(nameof(SendCrashReports));
                }
            }
        }
    }

}

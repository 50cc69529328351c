using System;
using PRIBEZA.App.Common;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.HelpContent;
using PRIBEZA.App.Models.Reminders;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Utilities;

namespace PRIBEZA.App.Configuration
{
    #region Public Classes
    /// <summary>
    /// The app's settings. Each value is read from and written to the registered
    /// IAppPreferencesService on every access, so it survives a restart.
    /// </summary>
    public static class Settings
    {
        #region Keys
        private const string IsFirstLoadKey = "is_first_load";
        private const string SelectedFinancialYearKey = "selected_financial_year";
        private const string SendUsageDataKey = "send_usage_data";
        private const string HasUserSelectedOptionAnalyticsPromptKey = "has_user_selected_option_analytics_prompt";
        private const string CrashReportingEnabledKey = "crash_reporting_enabled";
        private const string IsPreviewEnabledKey = "is_preview_enabled";
        private const string HelpContentConfigurationLevelKey = "help_content_configuration_level";
        private const string HelpContentConfigurationUpdatesEnabledKey = "help_content_configuration_updates_enabled";
        private const string LocationUpdatesLoggingEnabledKey = "location_updates_logging_enabled";
        private const string DeductionsUploadTimeoutKey = "deductions_upload_timeout";
        private const string DeductionsUploadConfirmationTimeoutKey = "deductions_upload_confirmation_timeout";
        private const string DeductionsEligibilityTimeoutKey = "deductions_eligibility_timeout";
        private const string ReminderProcessingHistoryKey = "reminder_processing_history";
        private const string MessageDisplayHistoryKey = "message_display_history";
        private const string OnboardingHistoryKey = "onboarding_history";
        private const string DoNotShowTTLCNLAAgainHistoryKey = "do_not_show_ttlc_nla_again_history";
        private const string LastDisplayedAppOnboardingScreenKey = "last_displayed_app_onboarding_screen";
        private const string LastDisplayedOnboardingScreenKey = "last_displayed_onboarding_screen";
        private const string DashboardBackgroundImageResourceNameKey = "dashboard_background_image_resource_name";
        private const string LastOptionalUpdateVersionSeenKey = "last_optional_update_version_seen";
        private const string LastSupportAndLoginHaveEndedVersionSeenKey = "last_support_and_login_have_ended_version_seen";
        private const string LastSupportHasEndedVersionSeenKey = "last_support_has_ended_version_seen";
        private const string LastSupportIsEndingVersionSeenKey = "last_support_is_ending_version_seen";
        private const string GPSTrackingVehicleKey = "gps_tracking_vehicle";
        private const string IsFirstTimeUseGPSTrackingKey = "is_first_time_use_gps_tracking";
        private const string LogbookMessageKey = "logbook_message";
        private const string DisplayRecordWithInvalidFieldsMessageKey = "display_record_with_invalid_fields_message";
        private const string DisplayNonDeductibleExpensesMessageKey = "display_non_deductible_expenses_message";
        private const string DisplayIncompleteManagingTaxAffairsMessageKey = "display_incomplete_managing_tax_affairs_message";
        private const string DisplayDeductionSubType15UpgradeMessageKey = "display_deduction_sub_type_15_upgrade_message";
        private const string DisplayWorkRelatedUniformUpgradeMessageKey = "display_work_related_uniform_upgrade_message";
        private const string CostFieldLimitWarningHasBeenShownKey = "cost_field_limit_warning_has_been_shown";
        private const string RestorePromptHasBeenShownKey = "restore_prompt_has_been_shown";

        /// <summary>
        /// The default timeout of a service call, in seconds.
        /// </summary>
        private const double DefaultServiceTimeout = 100;
        #endregion

        #region Properties
        private static IAppPreferencesService AppPreferences => ServiceUtilities.AppPreferences;

        /// <summary>
        /// Null until the first start has finished, then false.
        /// </summary>
        public static bool? IsFirstLoad
        {
            get => Get<bool?>(IsFirstLoadKey, null);
            set => Set(IsFirstLoadKey, value);
        }

        /// <summary>
        /// The financial year selected in myDeductions; the current one until another is chosen.
        /// </summary>
        public static int SelectedFinancialYear
        {
            get => Get(SelectedFinancialYearKey, DateUtilities.DateTime.Now.FinancialYear());
            set => Set(SelectedFinancialYearKey, value);
        }

        /// <summary>
        /// Whether anonymous usage data is sent.
        /// </summary>
        public static bool SendUsageData
        {
            get => Get(SendUsageDataKey, true);
            set => Set(SendUsageDataKey, value);
        }

        /// <summary>
        /// Whether the user has answered the analytics prompt.
        /// </summary>
        public static bool HasUserSelectedOptionAnalyticsPrompt
        {
            get => Get(HasUserSelectedOptionAnalyticsPromptKey, false);
            set => Set(HasUserSelectedOptionAnalyticsPromptKey, value);
        }

        /// <summary>
        /// Whether crash reports are sent.
        /// </summary>
        public static bool CrashReportingEnabled
        {
            get => Get(CrashReportingEnabledKey, true);
            set => Set(CrashReportingEnabledKey, value);
        }

        /// <summary>
        /// Whether the preview service clients, reading bundled data, are used instead of the live ones.
        /// </summary>
        public static bool IsPreviewEnabled
        {
            get => Get(IsPreviewEnabledKey, false);
            set => Set(IsPreviewEnabledKey, value);
        }

        /// <summary>
        /// The level the help content is fetched from.
        /// </summary>
        public static ConfigurationLevel HelpContentConfigurationLevel
        {
            get => Get(HelpContentConfigurationLevelKey, ConfigurationLevel.Production);
            set => Set(HelpContentConfigurationLevelKey, value);
        }

        /// <summary>
        /// Whether the help content configuration is refreshed from the server.
        /// </summary>
        public static bool HelpContentConfigurationUpdatesEnabled
        {
            get => Get(HelpContentConfigurationUpdatesEnabledKey, true);
            set => Set(HelpContentConfigurationUpdatesEnabledKey, value);
        }

        /// <summary>
        /// Whether location updates are written to the log.
        /// </summary>
        public static bool LocationUpdatesLoggingEnabled
        {
            get => Get(LocationUpdatesLoggingEnabledKey, false);
            set => Set(LocationUpdatesLoggingEnabledKey, value);
        }

        /// <summary>
        /// The timeout of a deductions upload, in seconds.
        /// </summary>
        public static double DeductionsUploadTimeout
        {
            get => Get(DeductionsUploadTimeoutKey, DefaultServiceTimeout);
            set => Set(DeductionsUploadTimeoutKey, value);
        }

        /// <summary>
        /// The timeout of a deductions upload confirmation, in seconds.
        /// </summary>
        public static double DeductionsUploadConfirmationTimeout
        {
            get => Get(DeductionsUploadConfirmationTimeoutKey, DefaultServiceTimeout);
            set => Set(DeductionsUploadConfirmationTimeoutKey, value);
        }

        /// <summary>
        /// The timeout of a deductions eligibility check, in seconds.
        /// </summary>
        public static double DeductionsEligibilityTimeout
        {
            get => Get(DeductionsEligibilityTimeoutKey, DefaultServiceTimeout);
            set => Set(DeductionsEligibilityTimeoutKey, value);
        }

        /// <summary>
        /// The reminders already processed. The returned list is a copy: assign it back to keep a change.
        /// </summary>
        public static ReminderProcessingHistory ReminderProcessingHistory
        {
            get => Get(ReminderProcessingHistoryKey, (ReminderProcessingHistory)null) ?? new ReminderProcessingHistory();
            set => Set(ReminderProcessingHistoryKey, value);
        }

        /// <summary>
        /// The messages shown once per data item. The returned list is a copy: assign it back to keep a change.
        /// </summary>
        public static MessageDisplayHistory MessageDisplayHistory
        {
            get => Get(MessageDisplayHistoryKey, (MessageDisplayHistory)null) ?? new MessageDisplayHistory();
            set => Set(MessageDisplayHistoryKey, value);
        }

        /// <summary>
        /// The financial years whose tax time onboarding has been seen. Assign it back to keep a change.
        /// </summary>
        public static TaxTimeLifecycleHistory OnboardingHistory
        {
            get => Get(OnboardingHistoryKey, (TaxTimeLifecycleHistory)null) ?? new TaxTimeLifecycleHistory();
            set => Set(OnboardingHistoryKey, value);
        }

        /// <summary>
        /// The financial years whose non-lodgment advice is not to be shown again. Assign it back to keep a change.
        /// </summary>
        public static TaxTimeLifecycleHistory DoNotShowTTLCNLAAgainHistory
        {
            get => Get(DoNotShowTTLCNLAAgainHistoryKey, (TaxTimeLifecycleHistory)null) ?? new TaxTimeLifecycleHistory();
            set => Set(DoNotShowTTLCNLAAgainHistoryKey, value);
        }

        /// <summary>
        /// The last app onboarding screen shown.
        /// </summary>
        public static AppOnboardingScreens LastDisplayedAppOnboardingScreen
        {
            get => Get(LastDisplayedAppOnboardingScreenKey, AppOnboardingScreens.Default);
            set => Set(LastDisplayedAppOnboardingScreenKey, value);
        }

        /// <summary>
        /// The last myDeductions onboarding screen shown; null before any.
        /// </summary>
        public static OnboardingScreens? LastDisplayedOnboardingScreen
        {
            get => Get<OnboardingScreens?>(LastDisplayedOnboardingScreenKey, null);
            set => Set(LastDisplayedOnboardingScreenKey, value);
        }

        /// <summary>
        /// The resource name of the dashboard background image.
        /// </summary>
        public static string DashboardBackgroundImageResourceName
        {
            get => Get(DashboardBackgroundImageResourceNameKey, "DefaultDashboardBackgroundImage");
            set => Set(DashboardBackgroundImageResourceNameKey, value);
        }

        /// <summary>
        /// The latest app version whose optional update message has been seen.
        /// </summary>
        public static Version LastOptionalUpdateVersionSeen
        {
            get => Get<Version>(LastOptionalUpdateVersionSeenKey, null);
            set => Set(LastOptionalUpdateVersionSeenKey, value);
        }

        /// <summary>
        /// The OS version on which the "support and login have ended" message was seen.
        /// </summary>
        public static Version LastSupportAndLoginHaveEndedVersionSeen
        {
            get => Get<Version>(LastSupportAndLoginHaveEndedVersionSeenKey, null);
            set => Set(LastSupportAndLoginHaveEndedVersionSeenKey, value);
        }

        /// <summary>
        /// The OS version on which the "support has ended" message was seen.
        /// </summary>
        public static Version LastSupportHasEndedVersionSeen
        {
            get => Get<Version>(LastSupportHasEndedVersionSeenKey, null);
            set => Set(LastSupportHasEndedVersionSeenKey, value);
        }

        /// <summary>
        /// The OS version on which the "support is ending" message was seen.
        /// </summary>
        public static Version LastSupportIsEndingVersionSeen
        {
            get => Get<Version>(LastSupportIsEndingVersionSeenKey, null);
            set => Set(LastSupportIsEndingVersionSeenKey, value);
        }

        /// <summary>
        /// The vehicle of the GPS trip being tracked.
        /// </summary>
        public static Guid? GPSTrackingVehicle
        {
            get => Get<Guid?>(GPSTrackingVehicleKey, null);
            set => Set(GPSTrackingVehicleKey, value);
        }

        /// <summary>
        /// Null until GPS tracking has been used, then false.
        /// </summary>
        public static bool? IsFirstTimeUseGPSTracking
        {
            get => Get<bool?>(IsFirstTimeUseGPSTrackingKey, null);
            set => Set(IsFirstTimeUseGPSTrackingKey, value);
        }

        /// <summary>
        /// Null until the logbook first-use message has been shown.
        /// </summary>
        public static bool? LogbookMessage
        {
            get => Get<bool?>(LogbookMessageKey, null);
            set => Set(LogbookMessageKey, value);
        }

        /// <summary>
        /// Whether the message about a record with invalid fields has been shown.
        /// </summary>
        public static bool DisplayRecordWithInvalidFieldsMessage
        {
            get => Get(DisplayRecordWithInvalidFieldsMessageKey, false);
            set => Set(DisplayRecordWithInvalidFieldsMessageKey, value);
        }

        /// <summary>
        /// Whether the non-deductible expenses message is still to be shown; the
        /// upgrade of an older user database sets it.
        /// </summary>
        public static bool DisplayNonDeductibleExpensesMessage
        {
            get => Get(DisplayNonDeductibleExpensesMessageKey, false);
            set => Set(DisplayNonDeductibleExpensesMessageKey, value);
        }

        /// <summary>
        /// Whether the incomplete managing tax affairs message is still to be shown; the
        /// upgrade of an older user database sets it.
        /// </summary>
        public static bool DisplayIncompleteManagingTaxAffairsMessage
        {
            get => Get(DisplayIncompleteManagingTaxAffairsMessageKey, false);
            set => Set(DisplayIncompleteManagingTaxAffairsMessageKey, value);
        }

        /// <summary>
        /// Whether the deduction sub type 15 upgrade message is still to be shown; the
        /// upgrade of an older user database sets it.
        /// </summary>
        public static bool DisplayDeductionSubType15UpgradeMessage
        {
            get => Get(DisplayDeductionSubType15UpgradeMessageKey, false);
            set => Set(DisplayDeductionSubType15UpgradeMessageKey, value);
        }

        /// <summary>
        /// Whether the work related uniform upgrade message is still to be shown; the
        /// upgrade of an older user database sets it.
        /// </summary>
        public static bool DisplayWorkRelatedUniformUpgradeMessage
        {
            get => Get(DisplayWorkRelatedUniformUpgradeMessageKey, false);
            set => Set(DisplayWorkRelatedUniformUpgradeMessageKey, value);
        }

        /// <summary>
        /// Whether the cost field limit warning has been shown.
        /// </summary>
        public static bool CostFieldLimitWarningHasBeenShown
        {
            get => Get(CostFieldLimitWarningHasBeenShownKey, false);
            set => Set(CostFieldLimitWarningHasBeenShownKey, value);
        }

        /// <summary>
        /// Whether the restore prompt has been shown.
        /// </summary>
        public static bool RestorePromptHasBeenShown
        {
            get => Get(RestorePromptHasBeenShownKey, false);
            set => Set(RestorePromptHasBeenShownKey, value);
        }
        #endregion

        #region Private Methods
        private static T Get<T>(string key, T defaultValue)
        {
            return AppPreferences.GetAppPreference(key, defaultValue);
        }

        private static void Set<T>(string key, T value)
        {
            AppPreferences.SaveAppPreference(key, value);
        }
        #endregion
    }
    #endregion
}

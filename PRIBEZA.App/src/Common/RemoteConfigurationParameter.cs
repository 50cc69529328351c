/*
 * Lists the remote configuration values, each tagged with its key string and a second attribute
 * argument whose type suits the value: a bool for flags, and a string for versions, financial
 * years and lists. Three keys begin with platform_ and the rest with feature_. Members are in
 * alphabetical order without explicit values, so adding one shifts the integer value of every
 * member after it.
 */
namespace PRIBEZA.App.Common
{
    public enum RemoteConfigurationParameter
    {
        [Attributes.RemoteConfigurationParameter("feature_accounts_enabled", true)]
        AccountsEnabled,

        [Attributes.RemoteConfigurationParameter("feature_accounts_minimum_app_version", "0.0.0.0")]
        AccountsMinimumAppVersion,

        [Attributes.RemoteConfigurationParameter("feature_actions_enabled", true)]
        ActionsEnabled,

        [Attributes.RemoteConfigurationParameter("feature_actions_minimum_app_version", "0.0.0.0")]
        ActionsMinimumAppVersion,

        [Attributes.RemoteConfigurationParameter("feature_agentdetails_enabled", true)]
        AgentDetailsEnabled,

        [Attributes.RemoteConfigurationParameter("feature_agentdetails_minimum_app_version", "0.0.0.0")]
        AgentDetailsMinimumAppVersion,

        /// <summary>
        /// Unlike the feature flags, which pass true, this platform flag passes false.
        /// </summary>
        [Attributes.RemoteConfigurationParameter("platform_app_update_required", false)]
        AppUpdateRequired,

        [Attributes.RemoteConfigurationParameter("feature_authentication_enabled", true)]
        AuthenticationEnabled,

        [Attributes.RemoteConfigurationParameter("feature_authentication_minimum_app_version", "0.0.0.0")]
        AuthenticationMinimumAppVersion,

        /// <summary>
        /// Latest-year entries hold financial-year labels shaped like 2020-21, a starting year and
        /// the last two digits of the next. The values differ per entry: for example, 2023-24 for
        /// tax rates and 2022-23 for tax returns.
        /// </summary>
        [Attributes.RemoteConfigurationParameter("feature_businessperformancecheck_latest_year", "2020-21")]
        BusinessPerformanceCheckLatestYear,

        [Attributes.RemoteConfigurationParameter("feature_developersettings_enabled", true)]
        DeveloperSettingsEnabled,

        [Attributes.RemoteConfigurationParameter("feature_employment_enabled", true)]
        EmploymentEnabled,

        [Attributes.RemoteConfigurationParameter("feature_employment_minimum_app_version", "0.0.0.0")]
        EmploymentMinimumAppVersion,

        [Attributes.RemoteConfigurationParameter("feature_feedback_enabled", true)]
        FeedbackEnabled,

        [Attributes.RemoteConfigurationParameter("feature_feedback_minimum_app_version", "0.0.0.0")]
        FeedbackMinimumAppVersion,

        /// <summary>
        /// LatestAppVersions and SupportEndDates pass the text [] rather than a scalar, the form of
        /// an empty JSON array.
        /// </summary>
        [Attributes.RemoteConfigurationParameter("platform_latest_app_version", "[]")]
        LatestAppVersions,
        
        [Attributes.RemoteConfigurationParameter("feature_mydeductionsupload_enabled", true)]
        MyDeductionsUploadEnabled,
        
        /// <summary>
        /// MyDeductionsUpload and TaxTimeLifeCycle are the only RemoteConfigurationFeature members
        /// that also have a latest-year entry here.
        /// </summary>
        [Attributes.RemoteConfigurationParameter("feature_mydeductionsupload_latest_year", "2022-23")]
        MyDeductionsUploadLatestYear,
        
        [Attributes.RemoteConfigurationParameter("feature_mydeductionsupload_minimum_app_version", "0.0.0.0")]
        MyDeductionsUploadMinimumAppVersion,

        [Attributes.RemoteConfigurationParameter("feature_mydetails_enabled", true)]
        MyDetailsEnabled,

        [Attributes.RemoteConfigurationParameter("feature_mydetails_minimum_app_version", "0.0.0.0")]
        MyDetailsMinimumAppVersion,

        [Attributes.RemoteConfigurationParameter("feature_preview_enabled", true)]
        PreviewEnabled,

        [Attributes.RemoteConfigurationParameter("feature_super_enabled", true)]
        SuperEnabled,

        [Attributes.RemoteConfigurationParameter("feature_super_minimum_app_version", "0.0.0.0")]
        SuperMinimumAppVersion,

        [Attributes.RemoteConfigurationParameter("platform_support_end_date", "[]")]
        SupportEndDates,

        [Attributes.RemoteConfigurationParameter("feature_taxrates_latest_year", "2023-24")]
        TaxRatesLatestYear,

        [Attributes.RemoteConfigurationParameter("feature_taxtimelifecycle_enabled", true)]
        TaxTimeLifeCycleEnabled,

        [Attributes.RemoteConfigurationParameter("feature_taxtimelifecycle_latest_year", "2022-23")]
        TaxTimeLifeCycleLatestYear,

        [Attributes.RemoteConfigurationParameter("feature_taxtimelifecycle_minimum_app_version", "0.0.0.0")]
        TaxTimeLifeCycleMinimumAppVersion,

        [Attributes.RemoteConfigurationParameter("feature_taxwithheldcalculator_latest_year", "2023-24")]
        TaxWithheldCalculatorLatestYear
    }
}

/*
 * Lists the app features that remote configuration can switch. Through attributes, it ties each
 * feature to a description and to its entries in RemoteConfigurationParameter. Most features name
 * two parameters, an enabled flag first and then a minimum app version. Members have no explicit
 * values, so inserting one in the middle shifts the integer value of every member after it.
 */
namespace PRIBEZA.App.Common
{
    public enum RemoteConfigurationFeature
    {
        [Attributes.Description("Accounts")]
        [Attributes.RemoteConfigurationFeature(RemoteConfigurationParameter.AccountsEnabled,
            RemoteConfigurationParameter.AccountsMinimumAppVersion)]
        Accounts,

        [Attributes.Description("Actions")]
        [Attributes.RemoteConfigurationFeature(RemoteConfigurationParameter.ActionsEnabled,
            RemoteConfigurationParameter.ActionsMinimumAppVersion)]
        Actions,

        [Attributes.Description("Agent details")]
        [Attributes.RemoteConfigurationFeature(RemoteConfigurationParameter.AgentDetailsEnabled,
            RemoteConfigurationParameter.AgentDetailsMinimumAppVersion)]
        AgentDetails,

        [Attributes.Description("Authentication")]
        [Attributes.RemoteConfigurationFeature(RemoteConfigurationParameter.AuthenticationEnabled,
            RemoteConfigurationParameter.AuthenticationMinimumAppVersion)]
        Authentication,

        /// <summary>
        /// Developer settings names only an enabled parameter, because RemoteConfigurationParameter
        /// has no minimum app version entry for it.
        /// </summary>
        [Attributes.Description("Developer settings")]
        [Attributes.RemoteConfigurationFeature(RemoteConfigurationParameter.DeveloperSettingsEnabled)]
        DeveloperSettings,

        [Attributes.Description("Employment")]
        [Attributes.RemoteConfigurationFeature(RemoteConfigurationParameter.EmploymentEnabled,
            RemoteConfigurationParameter.EmploymentMinimumAppVersion)]
        Employment,

        [Attributes.Description("Feedback")]
        [Attributes.RemoteConfigurationFeature(RemoteConfigurationParameter.FeedbackEnabled,
            RemoteConfigurationParameter.FeedbackMinimumAppVersion)]
        Feedback,

        [Attributes.Description("myDeductions upload")]
        [Attributes.RemoteConfigurationFeature(RemoteConfigurationParameter.MyDeductionsUploadEnabled,
            RemoteConfigurationParameter.MyDeductionsUploadMinimumAppVersion)]
        MyDeductionsUpload,

        [Attributes.Description("My details")]
        [Attributes.RemoteConfigurationFeature(RemoteConfigurationParameter.MyDetailsEnabled,
            RemoteConfigurationParameter.MyDetailsMinimumAppVersion)]
        MyDetails,

        /// <summary>
        /// Preview, like developer settings, names only an enabled parameter and no minimum app
        /// version.
        /// </summary>
        [Attributes.Description("Preview")]
        [Attributes.RemoteConfigurationFeature(RemoteConfigurationParameter.PreviewEnabled)]
        Preview,

        [Attributes.Description("Super")]
        [Attributes.RemoteConfigurationFeature(RemoteConfigurationParameter.SuperEnabled,
            RemoteConfigurationParameter.SuperMinimumAppVersion)]
        Super,

        /// <summary>
        /// The description reads Tax returns while the parameters use the TaxTimeLifeCycle names,
        /// so trace this feature by its parameter names rather than its description.
        /// </summary>
        [Attributes.Description("Tax returns")]
        [Attributes.RemoteConfigurationFeature(RemoteConfigurationParameter.TaxTimeLifeCycleEnabled,
            RemoteConfigurationParameter.TaxTimeLifeCycleMinimumAppVersion)]
        TaxTimeLifeCycle
    }
}

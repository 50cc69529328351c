/*
 * Names app features, each with a Description label that cannot be derived mechanically from the
 * member name. For example, HelpAndSupport carries "Help & Support", AppOnboarding carries
 * "Onboarding" and MyDeductions carries "myDeductions".
 */
using PRIBEZA.App.Attributes;

namespace PRIBEZA.App.Utilities
{
    public enum FeatureName
    {
        /// <summary>
        /// Default is value 0, so an unset FeatureName field holds Default.
        /// </summary>
        [Description("")]
        Default,

        // Features
        [Description("ABN Lookup")]
        ABNLookup,

        [Description("About")]
        About,

        [Description("App Start Up")]
        AppStartUp,

        [Description("Business Performance Check")]
        BusinessPerformanceCheck,

        [Description("Accounts")]
        Accounts,

        [Description("Actions")]
        Actions,

        [Description("Agent Details")]
        AgentDetails,

        [Description("Onboarding")]
        AppOnboarding,

        [Description("Authentication")]
        Authentication,

        [Description("Dashboard")]
        Dashboard,

        [Description("Employment")]
        Employment,

        [Description("Feedback")]
        Feedback,

        [Description("Help & Support")]
        HelpAndSupport,

        [Description("My Details")]
        MyDetails,

        [Description("myDeductions")]
        MyDeductions,

        [Description("Settings")]
        Settings,

        [Description("Super")]
        Super,

        [Description("Tax Rates")]
        TaxRates,

        /// <summary>
        /// The member and its Description differ here in the casing of LifeCycle versus Lifecycle.
        /// </summary>
        [Description("Tax Time Lifecycle")]
        TaxTimeLifeCycle,

        [Description("Tax Withheld Calculator")]
        TaxWithheldCalculator,

        /// <summary>
        /// ToolsAndCalculators is value 21 and SystemMessages after it takes 22, so a feature
        /// inserted above pushes both up by one.
        /// </summary>
        [Description("Tools & Calculators")]
        ToolsAndCalculators,

        // Internal Features
        [Description("System Messages")]
        SystemMessages
    }
}

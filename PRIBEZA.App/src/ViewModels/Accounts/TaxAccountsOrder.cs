/*
 * Tax account kinds, each tagged with a numeric Description string. The 34 members take integer
 * values 0 to 33 by declaration order, unrelated to the strings, so IncomeTax is 0 though tagged
 * "140" and ActivityStatement is 2 though tagged "6".
 */
using PRIBEZA.App.Attributes;

namespace PRIBEZA.App.ViewModels.Accounts
{
    /// <summary>
    /// No two members share a Description string, so a string maps back to at most one member; keep
    /// new strings distinct.
    /// </summary>
    public enum TaxAccountsOrder
    {
        [Description("140")]
        IncomeTax,
        [Description("152")]
        TrustBeneficiary,
        [Description("6")]
        ActivityStatement,
        [Description("210")]
        ICAB,
        [Description("45")]
        GSTJointVenture,
        [Description("502")]
        LuxaryCarRefund,
        [Description("145")]
        FringeBenefitsTax,
        [Description("406")]
        SGDirectorPenalty,
        [Description("226")]
        PAYGWithholdingDirectorPenalty,
        [Description("229")]
        GSTDirectorPenalty,
        [Description("227")]
        Disputed,
        [Description("228")]
        LegalAction,
        [Description("85")]
        Securities,
        /// <summary>
        /// The three AdministrativePenalty members sit together as values 13 to 15.
        /// </summary>
        [Description("524")]
        AdministrativePenaltyAEOI,
        [Description("510")]
        AdministrativePenaltyPAF,
        [Description("505")]
        AdministrativePenaltySMSF,
        [Description("250")]
        AdministrativeReporting,
        [Description("230")]
        ACNCPenalty,
        [Description("130")]
        CivilPenalty,
        [Description("80")]
        ConsularRefund,
        [Description("215")]
        CostsOrderedByCourt,
        [Description("550")]
        Div293DeferredDebt,
        [Description("518")]
        ExcessContributions,
        [Description("435")]
        ExcessTransferBalance,
        [Description("277")]
        FHSSTaxAccount,
        [Description("220")]
        FinesOrderedByCourt,
        [Description("270")]
        ForeingResidentWithholdingPurchaser,
        /// <summary>
        /// InvestmentWithholdingRefunds, NonASWETRefunds and NonResidentWithholdingRefunds are
        /// values 27 to 29 with strings "82", "81" and "83", so the strings are not sorted.
        /// </summary>
        [Description("82")]
        InvestmentWithholdingRefunds,
        [Description("81")]
        NonASWETRefunds,
        [Description("83")]
        NonResidentWithholdingRefunds,
        [Description("225")]
        OtherGovernmentAgencyCosts,
        [Description("84")]
        PreferencePayment,
        [Description("153")]
        TrustBeneficiaryNonDisclosure,
        [Description("154")]
        UltimateBeneficiaryNonDisclosure
    }
}

/*
 * Enumerates six processing states, each paired with display text in a Description attribute. That
 * text can differ from the member name, as UnderReview shows "Reviewing".
 */
using PRIBEZA.App.Attributes;

namespace PRIBEZA.App.ViewModels.TaxTimeLifeCycle
{
    public enum ProcessingStatus
    {
        [Description("Processing")]
        Processing,
        [Description("Information pending")]
        InformationPending,
        [Description("Reviewing")]
        UnderReview,
        [Description("Balancing account")]
        BalancingAccount,
        [Description("Extra processing time required")]
        ExtraProcessing,
        [Description("Finalised")]
        Finalised
    }
}

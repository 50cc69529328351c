/*
 * Ownership options with labels; Default (0) reads "Select an option", OwnLeaseOrHirePurchase is 1
 * and SomeoneElseOwnsOrLeases is 2.
 */
using PRIBEZA.App.Attributes;

namespace PRIBEZA.App.Models.Deductions
{
    public enum VehicleOwnership
    {
        [Description("Select an option")]
        Default,
        [Description("I own, lease or hire-purchase")]
        OwnLeaseOrHirePurchase,
        [Description("Someone else owns or leases")]
        SomeoneElseOwnsOrLeases
    }
}

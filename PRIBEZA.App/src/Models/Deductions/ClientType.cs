/*
 * Client types with Description labels; SoleTrader's label is "Business", so label and name
 * differ.
 */
using PRIBEZA.App.Attributes;

namespace PRIBEZA.App.Models.Deductions
{
    public enum ClientType
    {
        [Description("All")]
        All,
        [Description("Employee")]
        Employee,
        [Description("Business")]
        SoleTrader,
        [Description("General")]
        General
    }
}

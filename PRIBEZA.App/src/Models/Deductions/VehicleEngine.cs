/*
 * Engine size options, each with a Description label; Default (0) reads "Select an option",
 * ordinary sizes take values 1 to 3 and rotary sizes 4 to 6, in declared order.
 */
using PRIBEZA.App.Attributes;

namespace PRIBEZA.App.Models.Deductions
{
    public enum VehicleEngine
    {
        [Description("Select an option")]
        Default,
        [Description("Ordinary - 1,600cc or less")]
        Ordinary1600OrLess,
        [Description("Ordinary - 1,601 to 2,600cc")]
        Ordinary1601To2600,
        [Description("Ordinary - 2,601cc and over")]
        Ordinary2601AndOver,
        [Description("Rotary - 800cc or less")]
        Rotary800OrLess,
        [Description("Rotary - 801 to 1,300cc")]
        Rotary801To1300,
        [Description("Rotary - 1,301cc and over")]
        Rotary1301AndOver
    }
}

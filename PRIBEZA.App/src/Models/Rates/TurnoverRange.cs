using PRIBEZA.App.Attributes;

namespace PRIBEZA.App.Models.Rates
{
    /// <summary>
    /// BRange is 0 and the default; there is no member for "no range".
    /// </summary>
    public enum TurnoverRange
    {
        /// <summary>
        /// BRange
        /// </summary>
        [Description("B")]
        BRange,

        /// <summary>
        /// CRange
        /// </summary>
        [Description("C")]
        CRange,

        /// <summary>
        /// DRange
        /// </summary>
        [Description("D")]
        DRange
    }
}

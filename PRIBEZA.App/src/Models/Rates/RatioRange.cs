using PRIBEZA.App.Attributes;

namespace PRIBEZA.App.Models.Rates
{
    /// <summary>
    /// None is 0 and so the default; Low, Middle and High are 1, 2 and 3.
    /// </summary>
    public enum RatioRange
    {
        /// <summary>
        /// No ratio range
        /// </summary>
        [Description("None")]
        None = 0,

        /// <summary>
        /// Ratio range low
        /// </summary>
        [Description("L")]
        Low,

        /// <summary>
        /// Ratio range middle
        /// </summary>
        [Description("M")]
        Middle,

        /// <summary>
        /// Ratio range high
        /// </summary>
        [Description("H")]
        High
    }
}
